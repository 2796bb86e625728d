/*
 * Result of a profile field check. The parameterless constructor yields a passing result with an
 * empty error list; passing messages yields a failing result listing exactly those messages.
 */
namespace ElteVan.Domain.DTO.User.V2
{
    using System.Collections.Generic;
    using System.Linq;

    public class ProfileFieldValidation
    {
        public ProfileFieldValidation()
        {
            IsValid = true;
            Errors = new List<string>();
        }

        public ProfileFieldValidation(params string[] errors)
        {
            IsValid = false;
            Errors = errors.ToList();
        }

        public bool IsValid
        {
            get;
            set;
        }

        public List<string> Errors
        {
            get;
            set;
        }
    }
}
