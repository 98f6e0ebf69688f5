/*
 * Builds ordering entries (pz objects) for GridBase from a text option. The first constructor only
 * accepts type 1. The second one tokenizes the option. A token starting with 't' opens a tile
 * group, a name known to CheckMode opens an entry, and the five numbers after a name narrow that
 * entry's bounds. Each group goes through StoreOrders, either as the default or per flagged tile.
 * Any missing, empty or incomplete spec falls back to UseDefaultOrder.
 */
using System;
using System.Collections;

internal sealed class ParsedSpec:GridBase
{
	public ParsedSpec(int tiles,int components,byte type):base(tiles,components,type)
	{
		// Any type other than 1 throws.
		if(type!=1)
			throw new Exception(ResourceStringDecoder.GetString(508054947));
	}

	public ParsedSpec(int tiles,int components,int layers,Ko levels,byte type,ConfigCollection options):base(tiles,components,type)
	{
		string spec=options.fMFgZ(ResourceStringDecoder.GetString(508054928));
		if(spec==null)
		{
			UseDefaultOrder(spec,components,layers,levels,options);
			return;
		}
		BitHelpers.HeaderTokenizer tokens=new BitHelpers.HeaderTokenizer(spec);
		byte specType=0;
		bool[] tileFlags=null;
		bool needNumber=false;
		// field is the index (0 to 4) of the next number after a name. needNumber stays true until
		// all five are read, so a name must be followed by exactly five numbers before another
		// name or the parse fails in int.Parse.
		int field=0;
		ArrayList orders=ArrayList.Synchronized(new ArrayList(10));
		pz current=null;
		while(tokens.hkv())
		{
			string word=tokens.Z();
			// A 't' token closes the previous group: the last entry's C, b and U are forced to
			// their full values and the group is stored. It then reads tileFlags for the new
			// group, and specType 2 makes StoreOrders target tiles instead of the default.
			if(word[0]=='t')
			{
				if(orders.Count>0)
				{
					current.C=components;
					current.b=layers;
					current.U=levels.KoFgZ()+1;
					StoreOrders(orders,specType,tileFlags);
				}
				orders.Clear();
				field=-1;
				needNumber=false;
				tileFlags=GridBase.Z(word,this.u);
				specType=2;
			}
			else if(needNumber)
			{
				int value;
				try
				{
					// A non-numeric token where a number is expected throws ArgumentException
					// carrying the whole spec.
					value=int.Parse(word);
				}
				catch(FormatException)
				{
					throw new ArgumentException(string.Concat(ResourceStringDecoder.GetString(508054623),spec));
				}
				// Fields 0 and 1 reject values outside their range. Fields 2 to 4 reject negative
				// values and clamp values that are too large: with layers=3, a 7 in field 2 stores
				// b=3.
				switch(field)
				{
				case 0:
					if(value<0||value>levels.KoFgZ()+1)
						throw new ArgumentException(string.Concat(ResourceStringDecoder.GetString(508054558),value.ToString()));
					current.y=value;
					break;
				case 1:
					if(value<0||value>components)
						throw new ArgumentException(string.Concat(ResourceStringDecoder.GetString(508054732),value.ToString()));
					current.u=value;
					break;
				case 2:
					if(value<0)
						throw new ArgumentException(string.Concat(ResourceStringDecoder.GetString(508054715),value.ToString()));
					if(value>layers)
						value=layers;
					current.b=value;
					break;
				case 3:
					if(value<0)
						throw new ArgumentException(string.Concat(ResourceStringDecoder.GetString(508055401),value.ToString()));
					if(value>levels.KoFgZ()+1)
						value=levels.KoFgZ()+1;
					current.U=value;
					break;
				case 4:
					if(value<0)
						throw new ArgumentException(string.Concat(ResourceStringDecoder.GetString(508055381),value.ToString()));
					if(value>components)
						value=components;
					current.C=value;
					break;
				}
				if(field<4)
				{
					field++;
					needNumber=true;
				}
				else if(field==4)
				{
					field=0;
					needNumber=false;
				}
				else
				{
					throw new Exception(string.Concat(ResourceStringDecoder.GetString(508055298),spec));
				}
			}
			else
			{
				int mode=CheckMode(word);
				if(mode==-1)
					throw new ArgumentException(string.Concat(ResourceStringDecoder.GetString(508054644),word,ResourceStringDecoder.GetString(508054615)));
				needNumber=true;
				field=0;
				// A new entry starts with the full ranges: components 0 to components, levels 0 to
				// KoFgZ()+1, and all layers. The numbers that follow then narrow it.
				current=new pz(mode,0,components,0,levels.KoFgZ()+1,layers);
				orders.Add(current);
			}
		}
		// A spec that held only 't' tokens or nothing usable falls back to the default. Any tile
		// groups already stored are kept.
		if(orders.Count==0)
		{
			UseDefaultOrder(spec,components,layers,levels,options);
			return;
		}
		// As at each 't', only the last entry of the final group gets its upper bounds reset
		// before storing.
		current.C=components;
		current.b=layers;
		current.U=levels.KoFgZ()+1;
		StoreOrders(orders,specType,tileFlags);
		// With no default set (only tile groups were given), every tile and component must have a
		// nonzero y, or the default order is used. Otherwise the entries of tile 0, component 0
		// become the default.
		if(GoFgZ()==null)
		{
			int unspecified=0;
			for(int tile=tiles-1;tile>=0;tile--)
				for(int component=components-1;component>=0;component--)
					if(this.y[tile][component]==0)
						unspecified++;
			if(unspecified!=0)
			{
				UseDefaultOrder(spec,components,layers,levels,options);
				return;
			}
			GoFgZ(GoFgZ(0,0));
			// The entries just promoted from tile 0, component 0 are cleared from where they were
			// recorded, based on the value in y[0][0].
			switch(this.y[0][0])
			{
			case 2:
				for(int component=components-1;component>=0;component--)
					if(this.y[0][component]==2)
						this.y[0][component]=0;
				this.D[0]=null;
				break;
			case 1:
				for(int tile=tiles-1;tile>=0;tile--)
					if(this.y[tile][0]==1)
						this.y[tile][0]=0;
				this.b[0]=null;
				break;
			case 3:
				this.y[0][0]=0;
				this.t[ResourceStringDecoder.GetString(508277724)]=null;
				break;
			}
		}
	}

	/// <summary>
	/// spec is used only in the error message. The presence of a second option picks which of two
	/// names is used, and a single full-range entry is stored as the default.
	/// </summary>
	private void UseDefaultOrder(string spec,int components,int layers,Ko levels,ConfigCollection options)
	{
		int mode;
		if(options.fMFgZ(ResourceStringDecoder.GetString(508054941))==null)
			mode=CheckMode(ResourceStringDecoder.GetString(508271660));
		else
			mode=CheckMode(ResourceStringDecoder.GetString(508054632));
		if(mode==-1)
			throw new ArgumentException(string.Concat(ResourceStringDecoder.GetString(508054644),spec,ResourceStringDecoder.GetString(508054615)));
		pz[] entries=new pz[1];
		entries[0]=new pz(mode,0,components,0,levels.KoFgZ()+1,layers);
		GoFgZ(entries);
	}

	/// <summary>
	/// specType 0 stores the default. specType 2 stores into each flagged tile, walked from last to
	/// first. Any other value stores nothing.
	/// </summary>
	private void StoreOrders(ArrayList orders,byte specType,bool[] tileFlags)
	{
		pz[] entries=new pz[orders.Count];
		orders.CopyTo(entries);
		if(specType==0)
		{
			GoFgZ(entries);
		}
		else if(specType==2)
		{
			for(int tile=tileFlags.Length-1;tile>=0;tile--)
				if(tileFlags[tile])
					GoFgu(tile,entries);
		}
	}

	/// <summary>
	/// Exact, case-sensitive match of five decoded names to codes 0 to 4, and -1 for anything else.
	/// </summary>
	private int CheckMode(string name)
	{
		if(name.Equals(ResourceStringDecoder.GetString(508271660)))
			return 1;
		if(name.Equals(ResourceStringDecoder.GetString(508054632)))
			return 0;
		if(name.Equals(ResourceStringDecoder.GetString(508055532)))
			return 3;
		if(name.Equals(ResourceStringDecoder.GetString(508055547)))
			return 4;
		if(name.Equals(ResourceStringDecoder.GetString(508055498)))
			return 2;
		return -1;
	}
}
