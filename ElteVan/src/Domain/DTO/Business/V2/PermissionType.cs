/*
 * Two named unsigned permission values, 128 and 256, exposed as static fields.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
    public static class PermissionType
    {
        public static uint BeaconLocation = 128; // http://www.dotnetperls.com/numeric-literal
        public static uint BeaconAdmin = 256; // http://www.dotnetperls.com/numeric-literal
    }
}
