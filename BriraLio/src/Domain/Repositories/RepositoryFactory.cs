/*
 * Builds the repositories the domain layer uses and keeps one process-wide instance of itself.
 * Init must run first: it creates the instance from a database path and a card configuration
 * resource path, and GetInstance hands that instance back afterwards. The local database
 * repository is made once and shared, while the API and card configuration repositories are
 * created fresh on each request.
 */
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Data.Base;
using BriraLio.Data.Configurations.Card;
using BriraLio.Data.Configurations.Card.Models;
using BriraLio.Data.Configurations.Card.Validators;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Validators;

namespace BriraLio.Domain.Repositories
{
    public class RepositoryFactory : IRepositoryFactory
    {
        /// <summary>
        /// Created in the constructor and returned as-is by GetLocalDatabase, so every caller
        /// shares this one object.
        /// </summary>
        private readonly Repository<LocalDatabase> _localDatabaseRepository;

        /// <summary>
        /// Base address used by GetBriraLioAPIRepository when the BRIRALIO_SERVER environment
        /// variable is unset.
        /// </summary>
        const string MELSARIA_MOBILE_APP_SERVER = "https://app-server.example/mobileapp/api/003";

        /// <summary>
        /// Kept only to hand to each new CardConfigurationRepository.
        /// </summary>
        private readonly string _cardConfigurationResourcePath;

        private static RepositoryFactory _instance;

        /// <summary>
        /// Only the first call creates the instance; later calls ignore their arguments and return
        /// the existing one, so paths given after the first call have no effect.
        /// </summary>
        public static RepositoryFactory Init(string databasePath, string cardConfigurationResourcePath)
        {
            if (_instance == null)
            {
                _instance = new RepositoryFactory(databasePath, cardConfigurationResourcePath);
            }

            return _instance;
        }

        /// <summary>
        /// Returns null until Init has run.
        /// </summary>
        public static RepositoryFactory GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Public, so code can also build a separate factory; GetInstance does not return such
        /// objects.
        /// </summary>
        public RepositoryFactory(string databasePath, string cardConfigurationResourcePath)
        {
            _localDatabaseRepository = new LocalDatabaseRepository(databasePath);
            _cardConfigurationResourcePath = cardConfigurationResourcePath;
        }

        public Repository<LocalDatabase> GetLocalDatabase()
        {
            return _localDatabaseRepository;
        }

        public Repository<BriraLioAPI> GetBriraLioAPIRepository()
        {
            // A new repository on each call; nothing is cached. BRIRALIO_SERVER, when set, points
            // the app at another server.
            return new MelsariaMobileAppRepository(System.Environment.GetEnvironmentVariable("BRIRALIO_SERVER") ?? MELSARIA_MOBILE_APP_SERVER);
        }

        /// <summary>
        /// The configuration is checked by a text field size validator and an image field size
        /// validator in that order.
        /// </summary>
        public Repository<CardConfiguration> GetCardConfigurationRepository() => new CardConfigurationRepository(_cardConfigurationResourcePath,
                                                                                                                      new IValidator<Configuration>[]
                                                                                                                      {
                                                                                                                            new TextFieldSizeValidator(),
                                                                                                                            new ImageFieldSizeValidator()
                                                                                                                      }
                                                                                                                  );
    }
}
