/*
 * Exposes the debug, QA and UAT environment flags stored in the persist service. Each flag is read
 * from storage on its first get and cached in a nullable field. Each set updates the cache and
 * writes through to storage. The persist service comes from the constructor or is resolved from
 * App.Container on first use.
 */
using Autofac;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.GUI.Services.Implementations
{
    public class PersistEnvironmentService : IPersistEnvironmentService
    {
        private IPersistService _persistService;
        /// <summary>
        /// A null value means the flag has not been read yet; after the first read, storage is not
        /// consulted again, so changes made to storage elsewhere are not seen.
        /// </summary>
        private bool? _debugFlag;
        private bool? _qaFlag;
        private bool? _uatFlag;

        public PersistEnvironmentService()
        {
        }

        public PersistEnvironmentService(IPersistService pService)
        {
            _persistService = pService;
        }

        public IPersistService PersistService
        {
            get {
                if (_persistService == null) 
                { 
                    _persistService = App.Container.Resolve<IPersistService>(); 
                }

                return _persistService;
            }
        }

        public bool DebugFlag 
        {
            get
            {
                if (!_debugFlag.HasValue) {
                    bool isForBusiness;
                    // A missing key caches whatever GetValue returns for it, false with the shown
                    // PersistService.
                    _debugFlag = PersistService.GetValue<bool> ("DebugFlag", out isForBusiness);
                }

                return _debugFlag.Value;
            }
            set
            {
                _debugFlag = value;
                PersistService.SetValue<bool> ("DebugFlag", value);
            }
        }

        public bool QAFlag 
        {
            get
            {
                if (!_qaFlag.HasValue) {
                    bool isForBusiness;
                    _qaFlag = PersistService.GetValue<bool> ("QAFlag", out isForBusiness);
                }

                return _qaFlag.Value;
            }
            set
            {
                _qaFlag = value;
                PersistService.SetValue<bool> ("QAFlag", value);
            }
        }

        public bool UATFlag 
        {
            get
            {
                if (!_uatFlag.HasValue) {
                    bool isForBusiness;
                    _uatFlag = PersistService.GetValue<bool> ("UATFlag", out isForBusiness);
                }

                return _uatFlag.Value;
            }
            set
            {
                _uatFlag = value;
                PersistService.SetValue<bool> ("UATFlag", value);
            }
        }
    }
}
