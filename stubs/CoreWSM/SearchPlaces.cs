// Stand-in for a place search package's prediction (not to be had here); the app only names it
// as the item type of a list it never fills.
namespace SearchPlaces
{
    public class AutoCompletePrediction { }
}
