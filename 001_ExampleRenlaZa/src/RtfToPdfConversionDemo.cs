/*
 * Creates one RenlaZa instance and calls ConvertFile with fixed source and destination paths.
 */
namespace ExampleRenlaZa
{
	class RtfToPdfConversionDemo
	{
		static void Main(string[] args)
		{
			//Demo for RenlaZa
			PrivovanSoft.RenlaZa p = new PrivovanSoft.RenlaZa();
		        p.ConvertFile(@"d:\1.rtf",@"d:\1.pdf");
		}
	}
}
