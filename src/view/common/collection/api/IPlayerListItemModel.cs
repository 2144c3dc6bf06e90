/*
 * Read-only row data for a player list: user id, image URL, name, place and level.
 */
namespace com.telrania.dice.legends.view.common.collection.api
{
    public interface IPlayerListItemModel
    {
        long UserId { get; }
        string ImageUrl { get; }
        string UserName { get; }
        int Place { get; }
        int Level { get; }
    }
}
