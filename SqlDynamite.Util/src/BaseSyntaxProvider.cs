namespace SqlDynamite.Util
{
	/// <summary>
	/// The common base of the front ends' syntax providers, which hold the word lists each
	/// server type's script is coloured with.
	/// </summary>
	public abstract class BaseSyntaxProvider
	{
	}
}
