/*
 * Event data holding an encryption handler. MatchesKind rejects a null password and authenticates
 * only through a StandardEncryption handler, returning false for any other handler.
 */
using System;

internal sealed class ChangeArgs : EventArgs
{
	private readonly CryptoHandlerBase handler;

	internal ChangeArgs(CryptoHandlerBase handler)
	{
		this.handler = handler;
	}

	public CryptoHandlerBase Owner()
	{
		return handler;
	}

	public bool MatchesKind(string password)
	{
		if (password == null)
		{
			throw new ArgumentNullException();
		}
		if (Owner() is StandardEncryption cb)
		{
			return cb.TryAuthenticate(password);
		}
		return false;
	}
}
