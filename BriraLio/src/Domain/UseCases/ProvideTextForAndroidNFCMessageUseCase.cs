/*
 * Supplies the text for an Android NFC message: the current logged-in user's MifareNumber, or the
 * fallback "0" when there is no user, card or number.
 */
using System.Threading.Tasks;
using BriraLio.Domain.UseCases.Base;

namespace BriraLio.Domain.UseCases
{
    public sealed class ProvideTextForAndroidNFCMessageUseCase : UseCase<Task<string>>
    {
        /// <summary>
        /// Fallback returned whenever the number is unavailable, so callers always receive a
        /// non-null string.
        /// </summary>
        private const string BAD_NFC_TAG_MESSAGE = "0";

        public override async Task<string> Use()
        {
            var creator = new UseCaseFactory();
            var activeUser = await creator.GetCurrentLoginUserUseCase().Use();

            string result;

            if (activeUser != null && activeUser.Card != null && activeUser.Card.MifareNumber != null)
            {
                result = activeUser.Card.MifareNumber;
            }
            else 
            {
                result = BAD_NFC_TAG_MESSAGE;
            }

            return result;
        }
    }
}
