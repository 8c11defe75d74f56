/*
 * Chooses one of four DataTemplates for each Message from two flags: whether it is a picture and
 * whether the government sent it. The four template properties must be assigned before items are
 * bound, or the selector returns null for them.
 */
using BriraLio.Domain.Models;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Home.Chats.Templates.Selectors
{
    public class MessageDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate UserTextTemplate { get; set; }
        public DataTemplate UserImageTemplate { get; set; }
        public DataTemplate GovernmentTextTemplate { get; set; }
        public DataTemplate GovernmentImageTemplate { get; set; }

        /// <summary>
        /// Any item that is not a Message, including null, falls through to return null.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is Message)
            {
                var message = item as Message;
                if (message != null)
                {
                    // IsPicture decides the template type, then SentByGov picks the sender
                    // variant: a picture with SentByGov true gets GovernmentImageTemplate, and
                    // text with SentByGov false gets UserTextTemplate.
                    if (message.IsPicture)
                    {
                        return message.SentByGov ? GovernmentImageTemplate : UserImageTemplate;
                    }
                    else
                    {
                        return message.SentByGov ? GovernmentTextTemplate : UserTextTemplate;
                    }
                }
            }
            return null;
        }
    }
}
