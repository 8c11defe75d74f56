/*
 * Loads the card configuration as JSON from an embedded resource and checks it before returning
 * it. GetConfiguration deserializes the resource and passes the result to Validate, which runs
 * each validator in the order given. A validator reports a problem by throwing, so any returned
 * configuration has passed every check.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BriraLio.Data.Configurations.Card.Models;
using Newtonsoft.Json;
using BriraLio.Data.Validators;

namespace BriraLio.Data.Configurations.Card
{
    public sealed class CardConfiguration: ICardConfiguration, IValidity<Models.Configuration>
    {
        private readonly string cardConfigurationResourcePath;
        private readonly List<IValidator<Models.Configuration>> validators;
        
        public CardConfiguration(string cardConfigurationResourcePath, params IValidator<Models.Configuration>[] validators)
        {
            this.cardConfigurationResourcePath = cardConfigurationResourcePath;
            // When null is passed explicitly, validators stays null and Validate returns the data
            // unchecked. With no arguments, an empty array is stored.
            if (validators != null)
            {
                this.validators = new List<IValidator<Models.Configuration>>(validators.Length);
                this.validators.AddRange(validators);
            }
        }


        public Models.Configuration GetConfiguration()
        {
            // The resource is looked up in the assembly that called GetConfiguration, so the path
            // must name a resource embedded in that assembly.
            using (var stream = Assembly.GetCallingAssembly().GetManifestResourceStream(this.cardConfigurationResourcePath))
            using (var reader = new StreamReader(stream))
            {
                return Validate(JsonConvert.DeserializeObject<Models.Configuration>(reader.ReadToEnd()));
            }
        }

        public Models.Configuration Validate(Models.Configuration data)
        {
            if(this.validators != null)
            {
                foreach (IValidator<Models.Configuration> validator in this.validators)
                {
                    validator.IsNotValid(data);
                }
            }
            return data;
        }
    }
}
