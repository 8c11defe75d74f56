/*
 * Assigns an icon resource name to a function button and returns the same instance. Known button
 * types get fixed icons. Any other type is resolved by its kind: URL and APP kinds use a per-type
 * icon for listed type codes and a generic icon otherwise.
 */
using System;
using BriraLio.Domain.Models;

namespace BriraLio.Presentation.Mappers
{
    public sealed class FunctionButtonImageMapper
    {
        /// <summary>
        /// Builds the per-type icon name; type 1005 gives ic_1005_button.
        /// </summary>
        private static string FunctionButtonImageFormat(FunctionButton functionButton)
        {
            return string.Format("ic_{0}_button", functionButton.Type);
        }

        private static string ImageURL(FunctionButton functionButton)
        {
            // Type codes that have their own web icon. Any other URL button falls back to ic_web,
            // including codes listed only for apps, such as 1003.
            switch (functionButton.Type)
            {
                case 1001:
                case 1002:
                case 1005:
                case 1006:
                case 1007:
                case 1008:
                case 1010:
                    return FunctionButtonImageFormat(functionButton);
                default: return "ic_web";
            }
        }

        private static string ImageAPP(FunctionButton functionButton)
        {
            // Type codes that have their own app icon; any other APP button gets ic_open_app.
            switch (functionButton.Type)
            {
                case 1003:
                case 1009:
                case 1011:
                case 1012:
                case 1013:
                case 1014:
                    return FunctionButtonImageFormat(functionButton);
                default: return "ic_open_app";
            }
        }

        /// <summary>
        /// The switch on Type is checked before Kind, so a known type keeps its fixed icon whatever
        /// its kind.
        /// </summary>
        public static FunctionButton Map(FunctionButton functionButton)
        {
            switch (functionButton.Type)
            {
                case FunctionButtonTypes.CHATS:
                    functionButton.Image = "ic_messages";
                    break;
                case FunctionButtonTypes.HISTORY:
                    functionButton.Image = "ic_warsaw_public_transport";
                    break;
                case FunctionButtonTypes.BIKES:
                    functionButton.Image = "ic_bicycles";
                    break;
                case FunctionButtonTypes.PARKING:
                    functionButton.Image = "ic_parking";
                    break;
                case FunctionButtonTypes.LOCATION_OF_ZTM_VEHICLES:
                    functionButton.Image = "ic_warsaw_public_transport";
                    break;
                case FunctionButtonTypes.NEWS:
                    functionButton.Image = "ic_news_button";
                    break;
                case FunctionButtonTypes.E_PODROZNIK_TIMETABLE:
                    functionButton.Image = "ic_e_podroznik";
                    break;
                case FunctionButtonTypes.WARSAW_ZTM_TIMETABLE:
                    functionButton.Image = "ic_warsaw_public_transport";
                    break;
                case FunctionButtonTypes.BUS_RIDE:
                    functionButton.Image = "ic_bus_ride";
                    break;
                default:
                    // Kinds other than URL, APP and BUTTONS_GROUP leave Image as it was.
                    switch (functionButton.Kind)
                    {
                        case FunctionButtonKinds.URL:
                            functionButton.Image = ImageURL(functionButton);
                            break;
                        case FunctionButtonKinds.APP:
                            functionButton.Image = ImageAPP(functionButton);
                            break;
                        case FunctionButtonKinds.BUTTONS_GROUP:
                            // Type 1014 is in the app list, so such a group gets ic_1014_button;
                            // every other group gets the shared group icon.
                            if (functionButton.Type == 1014) functionButton.Image = ImageAPP(functionButton);
                            else functionButton.Image = "ic_buttons_group";
                            break;
                    }
                    break;
            }
            return functionButton;
        }
    }
}
