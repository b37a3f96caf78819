/*
 * Enums for the zlib code: block progress, compression direction and strategy, deflate flavor,
 * flush kinds and stream flavor.
 */
namespace BestHTTP.Decompression.Zlib
{
	internal enum BlockState
	{
		NeedMore,
		BlockDone,
		FinishStarted,
		FinishDone
	}

	public enum CompressionMode
	{
		Compress,
		Decompress
	}

	public enum CompressionStrategy
	{
		Default,
		Filtered,
		HuffmanOnly
	}

	internal enum DeflateFlavor
	{
		Store,
		Fast,
		Slow
	}

	public enum FlushType
	{
		None,
		Partial,
		Sync,
		Full,
		Finish
	}

	internal enum ZlibStreamFlavor
	{
		/// <summary>
		/// Uses explicit values 1950 to 1952, unlike the zero-based enums beside it.
		/// </summary>
		ZLIB = 1950,
		DEFLATE = 1951,
		GZIP = 1952
	}
}
