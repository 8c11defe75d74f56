/*
 * Drives one chat screen, where each chat is keyed by a single MessageType. The constructor copies
 * the type's flags and starts Init, which looks up the logged-in user and loads that user's
 * messages for this type. Sending text, a camera photo or a gallery image follows the same
 * sequence: SendMessageUseCase, then UpdateMessagesUseCase, then LoadMessages. LoadMessages
 * rebuilds the Messages collection on the main thread and marks the chat read. Each user action
 * goes through RunOnceOnNewThread with an empty exception handler and a finally step that clears
 * Message and scrolls the page through IChatPageCallback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BriraLio.Configurations;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.Models;
using Message = BriraLio.Domain.Models.Message;
using MessageType = BriraLio.Domain.Models.MessageType;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.Views.Home;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriraLio.Presentation.ViewModels.Home.Chats
{
    public sealed class ChatViewModel : BaseViewModel<ChatViewModel.IChatPageCallback>
    {
        private bool isWritingAvailableForUser;
        private bool isPersonGroupType;
        private string description;
        private string message;
        /// <summary>
        /// The chat's key: its Id is passed to every use case that sends, loads or marks messages,
        /// and to the unread-counter key.
        /// </summary>
        private readonly MessageType messageType;
        /// <summary>
        /// Stays null until Init finds a logged-in user. While it is null, SendMessage does
        /// nothing, the photo and attachment handlers show their permission alert, and
        /// ResetUnreadMessagesCounter does nothing.
        /// </summary>
        private int? loggedUserId;
        internal int? personGroupTypeId;

        public ObservableCollection<Message> Messages { get; set; }

        public string Description
        {
            get => description;
            set
            {
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public bool IsWritingAvailableForUser
        {
            get => isWritingAvailableForUser;
            set
            {
                isWritingAvailableForUser = value;
                OnPropertyChanged(nameof(IsWritingAvailableForUser));
            }
        }

        public bool IsPersonGroupType
        {
            get => isPersonGroupType;
            set
            {
                isPersonGroupType = value;
                OnPropertyChanged(nameof(IsPersonGroupType));
            }
        }

        /// <summary>
        /// Null reads as 0, so a type without a group id gives 0 here, and IsPersonGroupType is
        /// false for both null and 0.
        /// </summary>
        public int PersonGroupTypeId
        {
            get => (personGroupTypeId.HasValue) ? personGroupTypeId.Value : 0;
            set
            {
                personGroupTypeId = value;
                OnPropertyChanged(nameof(PersonGroupTypeId));
            }
        }

        public string Message
        {
            get => message;
            set
            {
                message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        /// <summary>
        /// Init is async void and is started last, so the constructor returns before the user and
        /// messages are known; loggedUserId can still be null when the page first appears.
        /// </summary>
        public ChatViewModel(MessageType messageType, IChatPageCallback callbackListener) : base(callbackListener)
        {
            this.messageType = messageType;
            this.IsWritingAvailableForUser = messageType.IsWritingAvailableForUser.GetValueOrDefault();
            // Only a non-null, non-zero id counts as a group: PersonGroupType_ID 5 gives true,
            // while null or 0 give false.
            IsPersonGroupType = messageType.PersonGroupType_ID != null && messageType.PersonGroupType_ID != 0;
            personGroupTypeId = messageType.PersonGroupType_ID;

            Messages = new ObservableCollection<Message>();

            // Assigned through the field, so building the view model raises no PropertyChanged for
            // Message.
            message = "";
            description = messageType.Description;

            Init();
        }

        /// <summary>
        /// Returns true whenever it does not throw, including when no camera is available or the
        /// user cancels and photo is null; in those cases nothing is sent. On iOS the camera opens
        /// only after a 100 ms delay.
        /// </summary>
        private async Task<bool> SendPhoto()
        {
            MediaFile photo;
            if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
            {
                var mediaOptions = new StoreCameraMediaOptions
                {
                    Directory = "MelsariaPhotos",
                    Name = $"{DateTime.Now:yyyyMMdd_HHmmss}.jpg",
                    CompressionQuality = BuildConfig.CHAT_MESSAGE_PICTURE_COMPRESSION_QUALITY,
                    MaxWidthHeight = BuildConfig.CHAT_MESSAGE_PICTURE_MAX_WIDTH_OR_HEIGHT,
                    PhotoSize = PhotoSize.MaxWidthHeight
                };
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await Task.Delay(100);
                }
                photo = await CrossMedia.Current.TakePhotoAsync(mediaOptions);
                if (photo != null)
                {
                    UseCaseFactory useCaseFactory = new UseCaseFactory();
                    MemoryStream memoryStream = new MemoryStream();
                    // On iOS the bytes come from the rotated stream, and elsewhere from the plain
                    // stream. Either way the whole JPEG is buffered in memory before upload, so
                    // the photo can be disposed first.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        using (Stream stream = photo.GetStreamWithImageRotatedForExternalStorage())
                        {
                            stream.CopyTo(memoryStream);
                        }
                    }
                    else
                    {
                        using (Stream stream = photo.GetStream())
                        {
                            stream.CopyTo(memoryStream);
                        }
                    }
                    photo.Dispose();
                    try
                    {
                        // The order matters: the message is posted, the local message store is
                        // updated, and the list is reloaded from it. The reload is skipped when no
                        // user id is known.
                        await useCaseFactory.SendMessageUseCase(messageType.Id, memoryStream.ToArray()).Use();
                        await useCaseFactory.UpdateMessagesUseCase().Use();
                        if (loggedUserId.HasValue)
                        {
                            await LoadMessages(loggedUserId.Value);
                        }
                    }
                    catch (HttpRequestException)
                    {
                        // As for a picked image: the alert is posted to the main thread and the
                        // exception is rethrown.
                        Device.BeginInvokeOnMainThread(() => {
                            Application.Current.MainPage.DisplayAlert("Błąd", BuildConfig.GLOBAL_MESSAGE_NO_SERVER_CONNECTION, "Zamknij");
                        });
                        throw;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The three permission requests are awaited one after another. The photo is sent only if
        /// all three are granted and the user id is known; any failure, including a missing id,
        /// shows the camera alert.
        /// </summary>
        public async void OnTakePhotoButtonClick()
        {
            var storageReadPermission = await Permissions.RequestAsync<Permissions.StorageRead>();
            var storageWritePermission = await Permissions.RequestAsync<Permissions.StorageWrite>();
            var cameraPermission = await Permissions.RequestAsync<Permissions.Camera>();
            if (storageReadPermission == PermissionStatus.Granted && storageWritePermission == PermissionStatus.Granted && cameraPermission == PermissionStatus.Granted && loggedUserId.HasValue)
            {
                await RunOnceOnNewThread(
                    action: async () =>
                    {
                        // On iOS the send is only posted to the main thread, so the action returns
                        // at once and the finally step can clear and scroll before the photo is
                        // sent. The continuation posts another scroll after SendPhoto ends,
                        // whether it succeeded or faulted, because ContinueWith runs in both
                        // cases.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await SendPhoto().ContinueWith(async (t) =>
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await ScrollListDown();
                                    });
                                });
                            });
                        }
                        else
                        {
                            // Off iOS the action awaits the ContinueWith task. That task completes
                            // when the continuation's lambda returns its task, and the scroll also
                            // runs after a failed send.
                            await SendPhoto().ContinueWith(async (t) =>
                            {
                                await ScrollListDown();
                            });
                        }
                    },
                    exceptionAction: async (exception) => { },
                    finallyAction: async () =>
                    {
                        Message = "";
                        OnPropertyChanged(nameof(Message));
                        await ScrollListDown();
                    });
            }
            else
            {
                await Callbacks.DisplayAlert("Info", "Bez dostępu do aparatu niemożliwe jest zrobienie oraz przesłanie zdjęcia.", "Zamknij");
            }
        }

        /// <summary>
        /// Works like SendPhoto but picks from the gallery. The nested usings dispose the MediaFile
        /// and its stream once the bytes are copied, and the memory stream once the upload finishes
        /// or throws.
        /// </summary>
        private async Task<bool> SendImage()
        {
            MediaFile photo;
            if (CrossMedia.Current.IsPickPhotoSupported)
            {
                // As with the camera, on iOS the gallery picker opens only after a 100 ms delay.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await Task.Delay(100);
                }
                photo = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    CompressionQuality = BuildConfig.CHAT_MESSAGE_PICTURE_COMPRESSION_QUALITY,
                    MaxWidthHeight = BuildConfig.CHAT_MESSAGE_PICTURE_MAX_WIDTH_OR_HEIGHT,
                    PhotoSize = PhotoSize.MaxWidthHeight
                });
                if (photo != null)
                {
                    UseCaseFactory useCaseFactory = new UseCaseFactory();
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        using (photo)
                        using (Stream stream = photo.GetStream())
                        {
                            stream.CopyTo(memoryStream);
                        }
                        try
                        {
                            await useCaseFactory.SendMessageUseCase(messageType.Id, memoryStream.ToArray()).Use();
                            await useCaseFactory.UpdateMessagesUseCase().Use();
                            if (loggedUserId.HasValue)
                            {
                                await LoadMessages(loggedUserId.Value);
                            }
                        }
                        catch (HttpRequestException)
                        {
                            Device.BeginInvokeOnMainThread(() => {
                                Application.Current.MainPage.DisplayAlert("Błąd", BuildConfig.GLOBAL_MESSAGE_NO_SERVER_CONNECTION, "Zamknij");
                            });
                            throw;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Needs only the two storage permissions and the user id; if any is missing, the gallery
        /// alert is shown.
        /// </summary>
        public async void OnAttachmentButtonClick()
        {
            var storageReadPermission = await Permissions.RequestAsync<Permissions.StorageRead>();
            var storageWritePermission = await Permissions.RequestAsync<Permissions.StorageWrite>();
            if (storageReadPermission == PermissionStatus.Granted && storageWritePermission == PermissionStatus.Granted && loggedUserId.HasValue)
            {
                await RunOnceOnNewThread(
                    async () =>
                    {
                        // The iOS and other-platform branches follow the same posting and
                        // continuation pattern as in OnTakePhotoButtonClick, here with SendImage.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await SendImage().ContinueWith(async (t) =>
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await ScrollListDown();
                                    });
                                });
                            });
                        }
                        else
                        {
                            await SendImage().ContinueWith(async (t) =>
                            {
                                await ScrollListDown();
                            });
                        }
                    },
                    async (exception) => { },
                    async () =>
                    {
                        Message = "";
                        OnPropertyChanged(nameof(Message));
                        await ScrollListDown();
                    }
                    );
            }
            else
            {
                await Callbacks.DisplayAlert("Info", "Bez dostępu do galerii niemożliwe jest wybranie zdjęcia, które ma zostać przesłane.", "Zamknij");
            }
        }

        /// <summary>
        /// Null or empty text, or an unknown user, makes this a silent no-op. Whitespace-only text
        /// is sent as it is.
        /// </summary>
        public async void SendMessage()
        {
            if (Message != null && Message.Length > 0 && loggedUserId.HasValue)
            {
                 await RunOnceOnNewThread(async () => 
                 {
                     try
                     {
                         UseCaseFactory useCaseFactory = new UseCaseFactory();
                         await useCaseFactory.SendMessageUseCase(messageType.Id, Message).Use();
                         await useCaseFactory.UpdateMessagesUseCase().Use();
                         if (loggedUserId.HasValue)
                         {
                             await LoadMessages(loggedUserId.Value);
                         }
                     }
                     catch (HttpRequestException)
                     {
                         // The alert is posted to the main thread, and the exception is rethrown
                         // into the empty exception handler.
                         Device.BeginInvokeOnMainThread(() => {
                             Application.Current.MainPage.DisplayAlert("Błąd", BuildConfig.GLOBAL_MESSAGE_NO_SERVER_CONNECTION, "Zamknij");
                         });
                         throw;
                     }
                 },
                async (exception) => { },
                async () =>
                {
                     // The finally step runs after a failure too, so text that could not be sent
                     // is cleared from the input.
                     Message = "";
                     OnPropertyChanged(nameof(Message));
                     await ScrollListDown();
                 });
            }
        }

        /// <summary>
        /// Only picture messages whose bitmap was decoded open the popup; a picture whose data
        /// failed to load has a null Image and ignores taps.
        /// </summary>
        public async void OnMessageItemClicked(Message message)
        {
            if (message.IsPicture && message.Image != null)
            {
                await PopupNavigation.Instance.PushAsync(new MessageImagePopupPage(message.Image), true);
            }
        }

        private async void Init()
        {
            // CrossMedia is initialized before any messages load, so it is ready before the user
            // id exists and the photo or attachment buttons can send anything.
            await CrossMedia.Current.Initialize();
            await RunOnceOnNewThread(
                action: async () =>
                {
                    // If no user is logged in, loggedUserId stays null and the list stays empty,
                    // but the finally step still scrolls; with an empty list, ScrollListToBottom
                    // receives null.
                    User loggedUser = await new UseCaseFactory().GetCurrentLoginUserUseCase().Use();
                    if (loggedUser != null)
                    {
                        loggedUserId = loggedUser.Id;
                        await LoadMessages(loggedUserId.Value);
                    }
                },
                exceptionAction: async (exception) => { },
                finallyAction: async () =>
                {
                    await ScrollListDown();
                }
            );
        }

        /// <summary>
        /// Pictures are decoded before the UI is touched, so the list never shows undecoded picture
        /// messages. The read-marking call runs after the UI update is posted, not after it has
        /// run.
        /// </summary>
        private async Task LoadMessages(int userId)
        {
            IEnumerable<Message> messageEnumerator = await new UseCaseFactory().LoadAllMessagesByMessageType(messageType.Id, userId).Use();
            List<Message> messages = new List<Message>(messageEnumerator);
            await LoadPictures(messages);
            Device.BeginInvokeOnMainThread(() => 
            {
                // Inserting the reversed list at index 0 keeps the fetched order: for [a, b, c],
                // c, then b, then a are inserted at the front, which gives [a, b, c].
                Messages.Clear();
                foreach (Message message in messages.AsEnumerable().Reverse())
                {
                    Messages.Insert(0, message);
                }
            });
            await new UseCaseFactory().SendMessagesReadUseCase(messageType.Id).Use();
        }

        private async Task ScrollListDown()
        {
            // Runs synchronously despite the async signature. It passes the last message, or null
            // when Messages is empty.
            Callbacks.ScrollListToBottom(Messages.LastOrDefault());
        }

        /// <summary>
        /// Mutates the given messages in place, one awaited use case call per picture, using the
        /// message's Content as the picture key.
        /// </summary>
        private async Task LoadPictures(List<Message> messages)
        {
            UseCaseFactory useCaseFactory = new UseCaseFactory();
            foreach (var message in messages)
            {
                if (message.IsPicture)
                {
                    var image = await useCaseFactory.LoadPictureForMessageUseCase(message.Content).Use();
                    // When no image is returned, Image stays unset and OnMessageItemClicked
                    // ignores the message.
                    if (image != null)
                    {
                        message.Image = (SKBitmapImageSource)SKBitmap.Decode(image.Data);
                    }
                }
            }
        }

        /// <summary>
        /// Writes 0 under the key that UpdateMessagesUseCase.UnreadCounterKey builds from this
        /// chat's type id and the user id. Before Init resolves the user, nothing is written.
        /// </summary>
        public void ResetUnreadMessagesCounter()
        {
            if (loggedUserId.HasValue)
            {
                Preferences.Set(UpdateMessagesUseCase.UnreadCounterKey(messageType.Id, loggedUserId), 0);
            }
        }

        /// <summary>
        /// Implemented by the chat page. ScrollListToBottom receives the newest message, or null
        /// when the list is empty.
        /// </summary>
        public interface IChatPageCallback : IBaseCallback, IDialogable
        {
            void ScrollListToBottom(Message lastElement);
        }
    }
}
