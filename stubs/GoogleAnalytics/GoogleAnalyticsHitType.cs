// Stand-in for the Google Analytics plugin: the kinds of hit its Client sends (declared outside any namespace, as its callers name it without an import).
public enum GoogleAnalyticsHitType
{
	SCREENVIEW,
	EVENT,
	TRANSACTION,
	ITEM
}
