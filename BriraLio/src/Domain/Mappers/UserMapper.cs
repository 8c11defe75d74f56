/*
 * Builds a logged-in User entity from the API's user data and token responses, together with its
 * Token and Card. CreatedAt and LastUpdated use local time. A null token response gives an empty
 * token value, while userDataResponse and its Card must be non-null because they are read
 * directly. The token and card are linked back to the user through navigation properties and
 * UserId, so the three objects form one graph for the caller to store.
 */
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Data.Database.Local.Entities;
using System;
using System.Collections.Generic;

namespace BriraLio.Domain.Mappers

{
    public sealed class UserMapper
    {
        public static User Map(UserDataResponse userDataResponse, TokenResponse tokenResponse, string loginCredential, List<int> reductionIds)
        {
            Token token = new Token
            {
                CreatedAt = DateTime.Now,
                Value = tokenResponse == null ? "" : tokenResponse.Token
            };

            Card card = new Card
            {
                BarCode = userDataResponse.Card.BarCode,
                CardNumber = userDataResponse.Card.CardNumber,
                DeliveryDate = userDataResponse.Card.DeliveryDate,
                MifareNumber = userDataResponse.Card.MifareNumber,
                QRCode = userDataResponse.Card.QRCode,
                ValidToDate = userDataResponse.Card.ValidToDate,
                KindFromReduction = userDataResponse.Card.KindFromReduction,
            };

            User user = new User
            {
                City = userDataResponse.MailPlace,
                FirstName = userDataResponse.FirstName,
                LastName = userDataResponse.LastName,
                Pesel = userDataResponse.Pesel,
                PhoneNo = userDataResponse.PhoneNo,
                Street = userDataResponse.MailAddress,
                ZipCode = userDataResponse.ZipCode,
                DateOfBirth = userDataResponse.DateOfBirth, 
                IsLogged = true,
                LoginCredential = loginCredential,
                LastUpdated = DateTime.Now,

                Token = token,
                Card = card,
                UserReductionIds = reductionIds
            };

            token.User = user;
            // UserId copies whatever Id the user holds at this moment. The User navigation set
            // just above also carries the link to the user.
            token.UserId = user.Id;

            card.User = user;
            card.UserId = user.Id;

            return user;
        }
    }
}
