using cyvera;

namespace cyvera
{
	public class ImgStruct
	{
		public float bposx;
		public float bposy;
		public float dposx;
		public float dposy;
		public float scalx;
		public float scaly;
		public int width;
		public int heigth;
		public int sPosRtf;
		public int ePosRtf;
		public int typeImage;
		public ByteClass image;

		public ImgStruct()
		{
			width = 0;
			heigth = 0;
			bposx = 0;
			bposy = 0;
			dposx = 0;
			dposy = 0;
			ePosRtf = 0;
			typeImage = 0;
			image = new ByteClass();
			scalx = 1;
			scaly = 1;
		}

		public ImgStruct(float bx, float by, float dx, float dy, float sx, float sy, int w, int h, int endPosRtf, int typeImg, ByteClass img)
		{
			width = w;
			heigth = h;
			bposx = bx;
			bposy = by;
			dposx = dx;
			dposy = dy;
			scalx = sx;
			scaly = sy;
			ePosRtf = endPosRtf;
			typeImage = typeImg;
			image = new ByteClass();
			image.Add(img);
		}
	}
}
