using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.model.challenge
{
    /// <summary>
    /// Tracks the challenges of the game templates' items: each template seen is observed once per
    /// item, and an item's progress can then be read by its template.
    /// </summary>
    public interface IChallengeModel
    {
        void ObserveGameProgress(GameTemplate gameTemplate);

        IChallengeProgress GetChallengeProgress(ItemTemplate item);
    }
}
