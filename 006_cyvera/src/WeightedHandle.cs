/*
 * Value type pairing a double magnitude with a MeasureUnit handle, both set only in the
 * constructor. Equality compares the handle and the magnitude with ==, and the hash combines both
 * through HashCombiner. Zero pairs 0 with the default handle.
 */
using System;

internal struct WeightedHandle:System.IEquatable<WeightedHandle>
{
	private MeasureUnit handle;
	private double magnitude;
	public WeightedHandle(double magnitude,MeasureUnit handle){this.handle=handle;this.magnitude=magnitude;}
	public static readonly WeightedHandle Zero=new WeightedHandle(0,default(MeasureUnit));
	public MeasureUnit Handle(){return handle;}
	public double Magnitude(){return magnitude;}
	/// <summary>
	/// Double == makes 0.0 equal -0.0, and makes a NaN magnitude unequal to itself, so such a value
	/// fails Equals even against its own copy.
	/// </summary>
	public static bool operator ==(WeightedHandle left,WeightedHandle right){return left.Handle()==right.Handle()&&left.Magnitude()==right.Magnitude();}
	public static bool operator !=(WeightedHandle left,WeightedHandle right){return!(left==right);}
	public override bool Equals(object obj){return obj is WeightedHandle&&Equals((WeightedHandle)obj);}
	public bool Equals(WeightedHandle other){return this==other;}
	public override int GetHashCode(){return HashCombiner.Z(new int[]{Handle().GetHashCode(),Magnitude().GetHashCode()});}
}
