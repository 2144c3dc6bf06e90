using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.view.common.collection;
using com.telrania.dice.legends.view.common.collection.api;

namespace com.telrania.dice.legends.view.gameplay.jackpot.topplayers
{
    /// <summary>
    /// Plain list of the jackpot winners loaded so far, one row per winner.
    /// </summary>
    public class JackpotTopPlayersView : PlayerCollection
    {
        public void SetData(IEnumerable<IPlayerListItemModel> data)
        {
            var list = data.ToList();
            for (var index = 0; index < UserContainers.Count && index < list.Count; index++)
            {
                UserContainers[index].SetData(list[index]);
            }
        }
    }
}
