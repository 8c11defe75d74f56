/*
 * Lists the chat message types, each with an unread count read from app preferences, and pushes a
 * ChatPage for a type that is tapped or requested. The list is rebuilt from the use cases every
 * time the page appears, so the counts change after a chat is read. OpenChat loads the types
 * itself and does not depend on the list having been filled.
 */
using System;
using System.Linq;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.Models;
using BriraLio.Domain.UseCases;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Home.Chats
{
    /// <summary>
    /// The chats with the city office: one row per message type with its unread count; a tap, or
    /// an opened push through OpenChat, opens that type's chat.
    /// </summary>
    public class ChatsMainPage : ContentPage
    {
        private readonly ListView messageTypesList;

        public ChatsMainPage()
        {
            Title = "Wiadomości";
            var template = new DataTemplate(() =>
            {
                var cell = new TextCell();
                cell.SetBinding(TextCell.TextProperty, nameof(MessageType.Name));
                cell.SetBinding(TextCell.DetailProperty, nameof(MessageType.NewMessagesCountText));
                return cell;
            });
            messageTypesList = new ListView { ItemTemplate = template };
            // The tapped item is the MessageType taken from ItemsSource; the template only binds
            // its properties.
            messageTypesList.ItemTapped += async (sender, e) => await Navigation.PushAsync(new ChatPage((MessageType)e.Item));
            Content = messageTypesList;
        }

        /// <summary>
        /// This is async void, so nothing awaits it. The catch below keeps a failed load from
        /// escaping, and the list then keeps its previous items.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                var useCaseFactory = new UseCaseFactory();
                var loggedUser = await useCaseFactory.GetCurrentLoginUserUseCase().Use();
                var messageTypes = MessageTypeMapper.Map(await useCaseFactory.LoadAllMessageTypesUseCase().Use()).ToList();
                foreach (var messageType in messageTypes)
                {
                    // The counter key combines the type id and the user id. With no logged user
                    // the id is null, and a key that was never set reads as 0.
                    var unread = Preferences.Get(UpdateMessagesUseCase.UnreadCounterKey(messageType.Id, loggedUser?.Id), 0);
                    // A null detail leaves the cell's second line empty; for example, a count of 3
                    // gives "Nowe wiadomości: 3".
                    messageType.NewMessagesCountText = unread > 0 ? $"Nowe wiadomości: {unread}" : null;
                }
                messageTypesList.ItemsSource = messageTypes;
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }
        }

        /// <summary>
        /// Opens the chat of the given message type, as an opened push asks.
        /// </summary>
        public async void OpenChat(int messageTypeId)
        {
            var messageType = MessageTypeMapper.Map(await new UseCaseFactory().LoadAllMessageTypesUseCase().Use()).FirstOrDefault(type => type.Id == messageTypeId);
            // An id with no matching type opens nothing.
            if (messageType != null)
                await Navigation.PushAsync(new ChatPage(messageType));
        }
    }
}
