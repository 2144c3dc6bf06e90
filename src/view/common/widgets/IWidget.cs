/*
 * Contract for a widget that is set up from one untyped data object.
 */
using UnityEngine;

namespace com.telrania.dice.legends.view.common.widgets
{
    public interface IWidget
    {
        void Setup(object data);
    }
}
