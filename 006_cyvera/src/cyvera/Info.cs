using cyvera;

namespace cyvera
{
	public class Info : CustomObject
	{
		public Info(XRef xref) : base(xref)
		{
			type = ObjectType.Info; 
			s.Add(am.bs("LwBBAHUAdABoAG8AcgAoAEEALgBTAC4A"));
			s.Add(am.bs("LwBQAHIAbwBkAHUAYwBlAHIAKABTAGEAdQB0AGkAbgBTAG8AZgB0ACAAQwBvAG0AcABhAG4AeQApAA0A"));
			s.Add(am.bs("LwBDAHIAZQBhAHQAbwByACgAUABkAGYAIABNAGUAdABhAG0AbwByAHAAaABvAHMAaQBzACAALgBOAGUAdAAgADUALgA1AC4ANgAuADgAKQANAA=="));
		}
	}
}
