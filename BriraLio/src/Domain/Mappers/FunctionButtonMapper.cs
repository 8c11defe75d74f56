/*
 * Converts configured function buttons from the API into database entities, and those entities
 * into domain models. The response Id becomes the entity Type, and a missing link may be filled
 * with a default. On the way to models, entities with no Type are dropped and every model starts
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Responses = BriraLio.Data.API.BriraLioAPI.Responses;
using Entities = BriraLio.Data.Database.Local.Entities;
using Models = BriraLio.Domain.Models;

namespace BriraLio.Domain.Mappers
{
    public static class FunctionButtonMapper
    {

        /// <summary>
        /// Type is taken from the response Id, not from a separate type field.
        /// </summary>
        public static Entities.FunctionButton Map(Responses.ConfigResponse.FunctionButton functionButton) => new Entities.FunctionButton
        {
            Name = functionButton.Name,
            Type = functionButton.Id,
            Link = GetFunctionButtonLink(functionButton),
            ParentID = functionButton.ParentID,
            Kind = functionButton.Kind,
            Order = functionButton.Order
        };

        public static IEnumerable<Entities.FunctionButton> Map(List<Responses.ConfigResponse.FunctionButton> functionButtons)
        {
            // Null or empty input returns an empty list; otherwise the Select is deferred until
            // the result is enumerated.
            if (functionButtons == null || functionButtons.Count() < 1) return new List<Entities.FunctionButton>(0);

            return functionButtons.Select(functionButton => Map(functionButton));
        }

        /// <summary>
        /// IsEnabled is always set to true here. A null Type becomes -1, although the list overload
        /// filters such entities out before they reach this method.
        /// </summary>
        public static Models.FunctionButton Map(Entities.FunctionButton functionButton)
            => new Models.FunctionButton
            {
                Name = functionButton.Name,
                IsEnabled = true,
                Type = functionButton.Type ?? -1,
                Link = functionButton.Link,
                ParentID = functionButton.ParentID,
                Kind = functionButton.Kind,
                Order = functionButton.Order
            };

        public static List<Models.FunctionButton> Map(IEnumerable<Entities.FunctionButton> functionButtons)
        {
            if (functionButtons == null || functionButtons.Count() < 1) return new List<Models.FunctionButton>(0);

            // Buttons with a null Type are skipped, so the returned list can be shorter than the
            // input.
            return functionButtons.Where(functionButton => functionButton.Type != null).Select(functionButton => Map(functionButton)).ToList();
        }

        /// <summary>
        /// A non-null Link is kept as is, even when it is empty. When Link is null, a NEWS button
        /// gets a fixed news page address and any other Id gets null.
        /// </summary>
        private static string GetFunctionButtonLink(Responses.ConfigResponse.FunctionButton functionButton) => functionButton.Link == null ?
                                                                                                                              functionButton.Id switch
                                                                                                                            {
                                                                                                                                  Models.FunctionButtonTypes.NEWS => "https://city.example/category/aktualnosci/",
                                                                                                                                  _ => null
                                                                                                                              }
                                                                                : functionButton.Link;
    }
}
