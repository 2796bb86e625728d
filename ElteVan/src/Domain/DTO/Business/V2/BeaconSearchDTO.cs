/*
 * Holds optional beacon search filters; a null nullable value leaves that filter unset. The
 * ProximityGuid and NameSearch setters trim surrounding whitespace from non-null input, so "  abc
 * " is stored as "abc", while null is kept as null. BeaconSearchRequest carries an instance of
 * this class to the server.
 */
using System;

namespace ElteVan.Domain.DTO.Business.V2
{
    public class BeaconSearchDTO
    {
        public BeaconSearchDTO()
        {
        }
        public string BeaconID { get; set; }

        string _proximityGuid;
        public string ProximityGuid 
        {
            get 
            { 
                return this._proximityGuid; 
            }
            set 
            { 
                if (value != null)
                {
                    value = value.Trim();
                }

                this._proximityGuid = value; 
            } 
        }

        public int? Major { get; set; }
        public int? Minor { get; set; }

        string _nameSearch;
        public string NameSearch
        {
            get
            {
                return this._nameSearch;
            }
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }

                this._nameSearch = value;
            }
        }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public double? Radius { get; set; }
    }
}
