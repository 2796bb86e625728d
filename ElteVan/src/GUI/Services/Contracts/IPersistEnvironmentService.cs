/*
 * Settable boolean environment flags named DebugFlag, QAFlag and UATFlag.
 */
namespace ElteVan.GUI.Services.Contracts {
    public interface IPersistEnvironmentService {

        bool DebugFlag { get; set; }

        bool QAFlag { get; set; }

        bool UATFlag { get; set; }
    }

}
