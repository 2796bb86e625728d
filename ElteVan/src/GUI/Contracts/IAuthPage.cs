/*
 * Lets a page report, through a read-only flag, whether it requires authentication.
 */
namespace ElteVan.GUI.Contracts {

    public interface IAuthPage {

        bool PageRequiresAuth { get; }
    }

}
