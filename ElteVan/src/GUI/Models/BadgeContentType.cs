namespace ElteVan.GUI.Models {

    /// <summary>
    /// What a badge shows.
    /// </summary>
    public enum BadgeContentType {
        /// <summary>
        /// No badge.
        /// </summary>
        None = 0,
        /// <summary>
        /// The item's price.
        /// </summary>
        Price,
        /// <summary>
        /// The item count.
        /// </summary>
        Quantity,
        /// <summary>
        /// The points the item needs.
        /// </summary>
        PointsRequired,
        /// <summary>
        /// A disclosure mark.
        /// </summary>
        Disclosure
    }

}
