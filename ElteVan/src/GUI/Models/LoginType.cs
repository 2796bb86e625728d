/*
 * Ways a user can be logged in; NotSet, the first member, is the enum's default value.
 */
namespace ElteVan.GUI.Models {
    public enum LoginType {
        NotSet,
        ElteVan,
        Social,
        Facebook,
        Google,
		Admin
    }
}
