namespace com.telrania.dice.legends.model.game.api
{
    /// <summary>
    /// Kind of additional score shown beside a player's score: none, a bonus or a penalty.
    /// </summary>
    public enum ScoreLabel
    {
        None,
        Bonus,
        Penalty
    }
}
