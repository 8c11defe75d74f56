/*
 * Compile-time constants shared across the app. They cover relative paths to the card-image
 * configuration and card artwork, limits for chat pictures, external page addresses,
 * push-notification settings, the API server base address, barcode settings for the virtual card
 * and a fixed map coordinate. Because each value is a const, it is copied into every caller at
 * build time, so changing one means rebuilding all code that reads it.
 */
using ZXing;

namespace BriraLio.Configurations
{
    public static class BuildConfig
    {
        public const string IMAGE_CONFIGURATION_FILE_PATH = "Configurations\\image_configutation.json";

        public const string CARD_FRONT_IMAGE_FILE_PATH = "Resources\\Images\\Card\\Front\\card_front.jpg";
        public const string CARD_FAMILY_PLUS_BADGE_FILE_PATH = "Resources\\Images\\Card\\Decorations\\card_family_plus_badge.png";
        public const string CARD_SENIOR_BADGE_FILE_PATH = "Resources\\Images\\Card\\Decorations\\card_senior_badge.png";

        /// <summary>
        /// Limits for pictures sent in chat: a compression quality, and a pixel cap on the larger
        /// of width or height.
        /// </summary>
        public const int CHAT_MESSAGE_PICTURE_COMPRESSION_QUALITY = 90;
        public const int CHAT_MESSAGE_PICTURE_MAX_WIDTH_OR_HEIGHT = 400;
        public const string CHAT_MESSAGE_SEND_PICTURE_NAME = "phone.jpg";

        public const string E_PODROZNIK_TIMETABLE_URI = "https://mobile.e-podroznik.pl/";
        public const string PARKING_URI = "https://eparko.pl/";
        public const string GLOBAL_MESSAGE_NO_SERVER_CONNECTION = "Brak dostępu do Internetu! Spróbuj wysłać wiadomość później!";

        public const string ACTIVITY_LABEL = "Miejska Karta Mieszkańca";

        public const string PUSH_TOPIC_PREFIX = "rmpia";

        public const int PUSH_SHOW_MESSAGE_TYPE_DEFAULT = 2;

        public const int PUSH_SHOW_MESSAGE_TYPE_ID = 4;

        public const string MELSARIA_MOBILE_APP_SERVER = "https://mobile.cityservices.example/mobileapp/api/003";

        public const bool USER_BARCODE_VISIBILITY = true;  //Czy widoczny jest kod kreskowy na wirtualnej karcie

        /// <summary>
        /// Its type matches the format parameter of IBarcodeService, so it can be passed straight
        /// to that service.
        /// </summary>
        public const BarcodeFormat USER_BARCODE_FORMAT = BarcodeFormat.CODE_39;  //Typ kodu na wirtualnej karcie

        public const string MENU_MY_ACCOUNT_PAGE_URL = "https://account.cityservices.example/?logon=1";

        public const string NEXTBIKE_PAGE_URL = "https://mobile.cityservices.example/mobileapp/nextbike/";
        public const string NEXTBIKE_LOGIN_PAGE_URL = "https://citybike.example/login";
        public const string NEWS_PAGE_URL = "https://municipality.example/category/aktualnosci/";
        public const string WARSAW_ZTM_TIMETABLE_PAGE_URL = "https://www.wtp.waw.pl/rozklady-jazdy/";

        /// <summary>
        /// Longitude and latitude in decimal degrees. Longitude is declared before latitude, so
        /// callers building a position must not swap them.
        /// </summary>
        public const double CITY_LONGITUDE = 21.0239303;
        public const double CITY_LATITUDE = 52.0702051;
    }
}
