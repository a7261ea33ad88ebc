/*
 * Holds one list entry: an item's name and its description text.
 */
namespace WPFBackgroundWorkersAnimationDemo
{
    public class ItemsModel
    {
        public string Item { get; set; }

        public string Description { get; set; }
    }
}
