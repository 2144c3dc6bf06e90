/*
 * Marker view with no members, adding nothing to the Strange View base.
 */
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.inapps
{
    public class DialogLayerView : View
    {
    }
}
