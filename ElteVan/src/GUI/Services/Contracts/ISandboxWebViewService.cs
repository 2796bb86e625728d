/*
 * Presents the given URL string in a sandboxed web view.
 */
using System;
namespace ElteVan.GUI.Services.Contracts {
    public interface ISandboxWebViewService {
        void PresentUrl(String url);
    }
}
