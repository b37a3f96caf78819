/*
 * Declares a lookup that returns a ClothModel for a body name.
 */
namespace DataBase.DataManager.Suit
{
    public interface ISuitView
    {
        ClothModel GetClothModelByBodyName(string bodyName);
    }
}
