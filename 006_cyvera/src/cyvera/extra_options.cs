using Microsoft.Win32;


namespace cyvera
{
	public class extra_options
	{
		public int PageNumbersAlignV;
		public int PageNumbersAlignH;
		public bool PreserveHR;
		public bool ASPNETpaths;
		public int createTraceFile;
		public string traceFilePath;
		public int rtfParts;
		public bool htmlEmbededImagesSupport;
        public extra_options()
        {
        }
    }
}
