namespace ElteVan.GUI.Models {

  //enum for store section header types
  public enum StoreCellModelType {
    /// <summary>
    /// Section header row.
    /// </summary>
    Header,
    /// <summary>
    /// A reward the user owns.
    /// </summary>
    PurchasedReward,
    /// <summary>
    /// A reward the user can buy.
    /// </summary>
    AvailableReward,
    /// <summary>
    /// Shown when a section has no items.
    /// </summary>
    Empty,
    /// <summary>
    /// Row that opens a category.
    /// </summary>
    Category
  }

}
