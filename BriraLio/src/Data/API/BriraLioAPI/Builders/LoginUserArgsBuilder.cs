/*
 * Produces login JSON without the typed model. BuildFrom either serializes a dictionary or stores
 * a ready string, and GetLoginUserArgs then returns that text; each BuildFrom call replaces the
 * previous result.
 */
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.API.BriraLioAPI.Converters;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BriraLio.Data.API.BriraLioAPI.Builders
{
    public sealed class LoginUserArgsBuilder : LoginUserArgs.ILoginUserArgs
    {
        /// <summary>
        /// Null until a BuildFrom call, so calling GetLoginUserArgs before that returns null.
        /// </summary>
        private string loginCredential = null;

        public static LoginUserArgsBuilder Create()
        {
            return new LoginUserArgsBuilder();
        }

        public LoginUserArgs.ILoginUserArgs BuildFrom(Dictionary<string, Object> dictionary)
        {
            // DateTime values in the dictionary are written date-only, so a birth date that has a
            // time part loses the time.
            this.loginCredential = JsonConvert.SerializeObject(dictionary, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                DateFormatString = Formats.DateFormats.BASE_DATE_FORMAT
            });

            return this;
        }

        public LoginUserArgs.ILoginUserArgs BuildFrom(string loginCredential)
        {
            // Stored as given, with no parsing and no check that it is JSON.
            this.loginCredential = loginCredential;
            return this;
        }

        public string GetLoginUserArgs()
        {
            return this.loginCredential;
        }
    }
}
