namespace cyvera.HtmlToRtf
{
    public class extra_options
    {
        public int PageNumbersAlignV = 0;
        public int PageNumbersAlignH = 3;
        public bool PreserveHR = false;
        public bool ASPNETpaths = false;
        public int createTraceFile = 0;
        public string traceFilePath = null;
        public int rtfParts = 0;
        public bool htmlEmbededImagesSupport = false;
    }
}
