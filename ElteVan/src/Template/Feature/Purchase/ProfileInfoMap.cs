/*
 * Profile fields used in a purchase: name, street lines, city, state, postal code, country and
 * phone.
 */
namespace ElteVan.Template.Feature.Purchase {
	public enum ProfileInfoMap {

		FirstName,
		LastName,
		StreetAddress,
		StreetAddress2,
		City,
		State,
		PostalCode,
		Country,
		PhoneNumber
	}

}
