/*
 * Data holder naming a reward program and the media list attached to it.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.DTO.Business.V2
{
    public class RewardProgram
    {
        public RewardProgram()
        {
        }

        public string ID { get; set; }
        public string Name { get; set; }
        public List<Media> Media { get; set; }
    }
}
