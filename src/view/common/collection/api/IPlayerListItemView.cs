/*
 * Contract for one row in a player list: it shows an item model, takes its image as a separate
 * texture, exposes its user id and GameObject, and can be cleared.
 */
using System;
using com.telrania.dice.legends.view.common.components;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.telrania.dice.legends.view.common.collection.api
{
    public interface IPlayerListItemView
    {
        long UserId { get; }
        string ImageUrl { get; }
        GameObject GameObject { get; }

        void SetImage(Texture2D texture);
        void SetData(IPlayerListItemModel itemModel);
        void Clear();
    }
}
