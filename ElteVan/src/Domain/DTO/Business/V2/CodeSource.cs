/*
 * Where a code came from: unknown, typed text, QR, Code128 or ITF.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum CodeSource
	{
		Unknown,
		Text,
		QR,
		Code128,
		ITF
	}
}
