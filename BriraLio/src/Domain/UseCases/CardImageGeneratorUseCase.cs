/*
 * Renders a user's card as an SKBitmap on a thread-pool thread. A builder is created from the
 * background resource, the loaded card configuration's image fields and then its text fields are
 * added, and the builder generates the bitmap. Image fields depend on the user's stored picture
 * file and reduction IDs. Text fields are filled from the user and the user's card. The builder,
 * the mappers and the configuration are created or fetched anew on each Use call.
 */
using System;
using System.Threading.Tasks;
using BriraLio.Configurations;
using BriraLio.Data.Base;
using BriraLio.Data.Configurations.Card;
using BriraLio.Data.Configurations.Card.Enums;
using BriraLio.Data.Configurations.Card.Models;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.Handlers.Generators.Card;
using BriraLio.Domain.Handlers.Generators.Card.Mappers;
using BriraLio.Domain.UseCases.Base;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using ImageField = BriraLio.Domain.Handlers.Generators.Card.Models.ImageField;
using TextField = BriraLio.Domain.Handlers.Generators.Card.Models.TextField;
using static BriraLio.Domain.Handlers.Generators.Card.SKCardImageGenerationHandler;
using Random = System.Random;

namespace BriraLio.Domain.UseCases {
    public class CardImageGeneratorUseCase: UseCase<Task<SKBitmap>> {   
        private readonly Repository<CardConfiguration> cardConfigurationRepository;
        private readonly Repository<LocalDatabase> localDatabaseRepository;
        private readonly string backgroundImageResourceID;
        /// <summary>
        /// May be null for image fields, which check it, but text fields read its properties
        /// directly, so a null user fails as soon as any text field is configured.
        /// </summary>
        private readonly User user;
        /// <summary>
        /// Reduction IDs checked against the user's UserReductionIds to decide which badge, if any,
        /// is drawn.
        /// </summary>
        private const int FAMILY_3_PLUS_REDUCTION_ID = 65;
        private const int FAMILY_4_PLUS_REDUCTION_ID = 64;
        private const int SENIOR_REDUCTION_ID = -3;
        
        public CardImageGeneratorUseCase(User user, Repository<CardConfiguration> cardConfigurationRepository, Repository<LocalDatabase> localDatabaseRepository, string backgroundImageResourceID) {
            this.cardConfigurationRepository = cardConfigurationRepository;
            this.localDatabaseRepository = localDatabaseRepository;
            this.user = user;
            this.backgroundImageResourceID = backgroundImageResourceID;
        }

        public override async Task<SKBitmap> Use() {
            return await Task.Run(() =>
            {
                var cardImageBuilder = Create(backgroundImageResourceID);
                var imageFieldMapper = new ImageFieldMapper();
                var textFieldMapper = new TextFieldMapper();
                var fontAttributeMapper = new FontAttributeMapper();

                var configuration = cardConfigurationRepository.GetResource().GetConfiguration();

                AddImageFieldToGenerator(cardImageBuilder, configuration, imageFieldMapper);
                AddTextFieldToGenerator(cardImageBuilder, configuration, textFieldMapper, fontAttributeMapper);

                // Generate runs only after all fields are added, inside the same task, so the
                // returned task completes with the finished bitmap.
                return cardImageBuilder.Generate();
            });
        }

        private void AddImageFieldToGenerator(ICardImageBuilder<SKBitmap> cardImageBuilder, Configuration configuration, ImageFieldMapper imageFieldMapper) {
            // A configuration without image fields adds no images, and Use goes straight on to the
            // text fields.
            if (configuration.ImageFields == null)
                return;

            foreach (var imageField in configuration.ImageFields) {
                switch (imageField.Value) {
                    case ImageFieldType.USER_PICTURE:
                        {
                            // The picture lives in app data on UWP and in the personal documents
                            // folder elsewhere. The unsuffixed name holds a picture not yet tied
                            // to a user; the suffixed one holds a user's copy, so Id 7 gives
                            // picture_7 and a null user gives picture_.
                            var pathDevices = Device.RuntimePlatform == Device.UWP ? System.IO.Path.Combine(FileSystem.AppDataDirectory, "picture") : System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "picture");
                            var pathDevicesWithUser = Device.RuntimePlatform == Device.UWP ? System.IO.Path.Combine(FileSystem.AppDataDirectory, $"picture_{user?.Id}") : System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), $"picture_{user?.Id}");

                            // Only a logged-in user claims the unsuffixed picture. It is renamed
                            // to the user's file when that file is missing; otherwise it is
                            // deleted, so the existing per-user picture wins.
                            if (System.IO.File.Exists(pathDevices) && user?.IsLogged == true) {
                                if (!System.IO.File.Exists(pathDevicesWithUser))
                                {
                                    System.IO.File.Move(pathDevices, pathDevicesWithUser);
                                }
                                else
                                {
                                    System.IO.File.Delete(pathDevices);
                                }
                            }

                            // From here only the per-user file counts; with no such file, no
                            // picture field is added.
                            pathDevices = pathDevicesWithUser;
                            if (System.IO.File.Exists(pathDevices))
                            {
                                cardImageBuilder.AddImageField(imageFieldMapper.From(imageField, System.IO.File.OpenRead(pathDevices)));
                            }

                            break;
                        }
                    case ImageFieldType.FAMILY_PLUS_BADGE:
                        // Either family reduction ID is enough for the family badge.
                        if (user != null && user.UserReductionIds != null && user.UserReductionIds.Exists((id) => id == FAMILY_3_PLUS_REDUCTION_ID || id == FAMILY_4_PLUS_REDUCTION_ID)) {
                            cardImageBuilder.AddImageField(imageFieldMapper.From(imageField, BuildConfig.CARD_FAMILY_PLUS_BADGE_FILE_PATH));
                        }
                        break;
                    case ImageFieldType.SENIOR_BADGE:
                        // The senior badge is suppressed when a family ID is also present, so IDs
                        // [-3, 65] yield the family badge only and the two badges never appear
                        // together.
                        if (user != null && user.UserReductionIds != null && user.UserReductionIds.Exists((id) => id == SENIOR_REDUCTION_ID) &&
                            !user.UserReductionIds.Exists((id) => id == FAMILY_3_PLUS_REDUCTION_ID || id == FAMILY_4_PLUS_REDUCTION_ID)) {
                            cardImageBuilder.AddImageField(imageFieldMapper.From(imageField, BuildConfig.CARD_SENIOR_BADGE_FILE_PATH));
                        }
                        break;
                }
            }
        }

        private void AddTextFieldToGenerator(ICardImageBuilder<SKBitmap> cardImageBuilder, Configuration configuration, TextFieldMapper textFieldMapper, FontAttributeMapper fontAttributeMapper) {
            if (configuration.TextFields == null)
                return;

            // Field types not listed below are skipped, and missing user values become empty
            // strings rather than null.
            foreach (var textField in configuration.TextFields) {
                switch (textField.Value) {
                    case TextFieldType.USER_NAME:
                        cardImageBuilder.AddTextField(textFieldMapper.From(fontAttributeMapper,textField, user.FirstName ?? ""));
                        break;
                    case TextFieldType.USER_SURNAME:
                        cardImageBuilder.AddTextField(textFieldMapper.From(fontAttributeMapper, textField, user.LastName ?? ""));
                        break;
                    case TextFieldType.USER_CARD_NUMBER:
                        cardImageBuilder.AddTextField(textFieldMapper.From(fontAttributeMapper, textField, user.Card?.CardNumber ?? "") );
                        break;
                    case TextFieldType.USER_FULLNAME:
                        // Interpolation turns a null name into empty text, so a missing first name
                        // leaves a leading space.
                        cardImageBuilder.AddTextField(textFieldMapper.From(fontAttributeMapper, textField, $"{user.FirstName} {user.LastName}"));
                        break;
                    case TextFieldType.USER_PERSONAL_IDENTITY:
                        cardImageBuilder.AddTextField(textFieldMapper.From(fontAttributeMapper, textField, user.Pesel ?? ""));
                        break;
                    case TextFieldType.USER_CARD_VALID_TO_DATE:
                        // Empty when there is no card or no validity date; otherwise Polish "valid
                        // until" text with the date written as day-month-year joined by dashes.
                        cardImageBuilder.AddTextField(textFieldMapper.From(fontAttributeMapper, textField, user.Card != null && user.Card.ValidToDate.HasValue ? $"Ważna do: {user.Card.ValidToDate.Value:dd-MM-yyyy}" : ""));
                        break;
                    case TextFieldType.USER_CARD_KIND_FROM_REDUCTION:
                        cardImageBuilder.AddTextField(textFieldMapper.From(fontAttributeMapper, textField, user.Card?.KindFromReduction ?? ""));
                        break;
                }
            }
        }
    }
}
