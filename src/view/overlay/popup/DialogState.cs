/*
 * Pairs a popup request's data with the dialog instance created for it; the instance stays null
 * until the dialog is first instantiated.
 */
using com.telrania.dice.legends.view.common.widgets;

namespace com.telrania.dice.legends.view.overlay.popup
{
    public class DialogState
    {
        public readonly PopupData Data;
        
        public DialogState(PopupData data)
        {
            Data = data;
        }

        public AnimatedDialog Dialog { get; set; }
    }
}
