/*
 * Returns a picture by name, preferring the local image cache and falling back to the API. A
 * cached entry with data is returned at once. Otherwise the user from UpdateUserUseCase supplies
 * the token for a download. If the download throws, the token is refreshed and saved on the user,
 * and the download is retried once, with any failure there swallowed. A non-empty downloaded
 * picture is cached and returned; every other outcome returns null.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases.Base;

namespace BriraLio.Domain.UseCases
{
    public sealed class LoadPictureForMessageUseCase : UseCase<Task<Image>>
    {
        private readonly Repository<BriraLioAPI> apiRepository;
        private readonly Repository<LocalDatabase> localDatabaseRepository;
        private readonly string pictureName;

        public LoadPictureForMessageUseCase(
            Repository<BriraLioAPI> apiRepository,
            Repository<LocalDatabase> localDatabaseRepository,
            string pictureName)
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
            this.pictureName = pictureName;
        }

        public override async Task<Image> Use()
        {
            var image = (await localDatabaseRepository
                .GetResource()
                .GetImageDAO()
                .QueryAsync(imageQuery => imageQuery.Name != null && imageQuery.Name.Equals(pictureName)))
                .FirstOrDefault();

            // A cached entry whose data is empty counts as a miss, so the picture is downloaded
            // again.
            if (image != null && image.Data.Length > 0)
            {
                return image;
            } 
           
            var loggedUser = await new UseCaseFactory().UpdateUserUseCase(null).Use();
            // Without a logged-in user token no download is attempted, and the caller gets null.
            if (loggedUser?.Token == null)
            {
                return null;
            }
            PictureResponse pictureResponse = null;
            try
            {
                // The name must parse as an Int32. A non-numeric name makes Convert.ToInt32 throw
                // FormatException, which leads into the refresh-and-retry path, fails again and
                // ends in null.
                pictureResponse = await apiRepository
                        .GetResource()
                        .GetPicture(new PictureArgs(loggedUser.Token.Value, Convert.ToInt32(pictureName)));
            }
            catch (Exception)
            {
                try
                {
                    var token = await new TokenRefreshUseCase(
                                    apiRepository,
                                    localDatabaseRepository)
                                    .Use();
                    // The refreshed token is saved on the user before the retry, so it persists
                    // even if the second download fails.
                    loggedUser.Token = token;

                    await localDatabaseRepository
                        .GetResource()
                        .GetUserDAO()
                        .UpdateAsync(loggedUser);

                    pictureResponse = await apiRepository
                            .GetResource()
                            .GetPicture(new PictureArgs(loggedUser.Token.Value, Convert.ToInt32(pictureName)));
                }
                catch (Exception) // token refresh not success
                {
                }
                
            }
            
            // Only a response with at least one picture byte is cached. A null or empty response
            // falls through to return null.
            if (pictureResponse != null && 
                pictureResponse.GetPicture() != null && 
                pictureResponse.GetPicture().Any())
            {
                image = new Image
                {
                    Data = pictureResponse.GetPicture(),
                    Name = pictureName
                };
                await localDatabaseRepository.GetResource().GetImageDAO().AddAsync(image);

                return image;
            }

            return null;
        }
    }
}
