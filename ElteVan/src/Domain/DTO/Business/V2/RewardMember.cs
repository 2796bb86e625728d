/*
 * Plain data holder for one member's standing in a business's reward program: identifiers, display
 * name and image, point and reward counts, message info, a nearest location and a next event.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
    public class RewardMember
    {
        public RewardMember()
        {
        }

        public string UserID { get; set; }
        public string BusinessID { get; set; }
        public string ProgramID { get; set; }
        public string Username { get; set; }
        public string UserImageURL { get; set; }
        public int TotalPoints { get; set; }
        public int AvailablePoints { get; set; }
        public int TotalRewards { get; set; }
        public int UnreadMessages { get; set; }
        public string FeaturedMessage { get; set; }
        public Location ClosestLocation { get; set; }
        public Event NextEvent { get; set; }
    }
}
