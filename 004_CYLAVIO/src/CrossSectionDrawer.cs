/*
 * Splits an integer value into a whole part and a remainder for display, and holds small filter
 * classes that test triangles and faces against an elevation value. FormatValue picks a divisor by
 * comparing the format with table strings. The nested filter classes keep their comparison value
 * in a public field, which must be set before their predicates are used.
 */
using System; using CYLAVIO.Models.Topography; using CYLAVIO.ViewModels.Topography_VMs; namespace Singletons {
internal partial class CrossSectionDrawer
{
/// <summary>
/// If the format matches none of the three table strings, both parts stay empty and only the
/// separator from entry 29417 is returned.
/// </summary>
public static string FormatValue(long value,string format)
{string a="";
string b="";
long c;
string d;
string e=format;
d=e;
if(TextEqualityTester.AreEqual(d,StringTable.Lookup(24623)))
{a=ObjectToTextConverter.Invoke(Math.Floor(Int64ToDoubleConverter.Invoke((value/570000))));
c=value%570000;
b=LongToTextConverter.Invoke(c);}
else if(TextEqualityTester.AreEqual(d,StringTable.Lookup(24630)))
{a=ObjectToTextConverter.Invoke(Math.Floor(Int64ToDoubleConverter.Invoke((value/60000))));
c=value%60000;
// Remainders below 10000 get the table-24620 prefix so the part keeps a fixed width. For example,
// 65000 gives "1" and a prefixed "5000".
if(c<10000)b=SingletonHolder11812.CreateString(StringTable.Lookup(24620),LongToTextConverter.Invoke(c));else b=LongToTextConverter.Invoke(c);}
else if(TextEqualityTester.AreEqual(d,StringTable.Lookup(24639)))
{a=ObjectToTextConverter.Invoke(Math.Floor(Int64ToDoubleConverter.Invoke((value/1000))));
c=value%1000;
// For 12345, the whole part is "12" and c is 345, which falls in 100 to 599, so "345" gets the
// table-24620 prefix. For 12042, c is 42 and gets the table-29412 prefix instead.
if(c<100)b=SingletonHolder11812.CreateString(StringTable.Lookup(29412),LongToTextConverter.Invoke(c));else if(c>=100&&c<600)b=SingletonHolder11812.CreateString(StringTable.Lookup(24620),LongToTextConverter.Invoke(c));else b=LongToTextConverter.Invoke(c);}
return string.Concat(a,StringTable.Lookup(29417),b);
}
[Serializable]
internal sealed class Selectors
{
/// <summary>
/// The shared instance comes from a factory. Each instance method has a static delegate field of
/// the same shape for callers that need a Func.
/// </summary>
public static readonly Selectors Instance=CrossSectionSelectorsFactory.Invoke();
/// <summary>
/// ElevationOfFace and AreaOfFace both read through CellValueGetter, so they return the same value.
/// </summary>
internal double ElevationOfFace(SectionVolume volume)=>CellValueGetter.Get(volume);
public static Func<SectionVolume,double> ZSelector;
internal double AreaOfFace(SectionVolume volume)=>CellValueGetter.Get(volume);
public static Func<SectionVolume,double> XSelector;
internal double SlopeOfFace(SectionVolume volume)=>SectionVolumeAreaReader.Get(volume);
public static Func<SectionVolume,double> YSelector;
internal double AspectOfFace(SectionVolume volume)=>SectionVolumeValueReader.Get(volume);
public static Func<SectionVolume,double> SlopeSelector;
/// <summary>
/// Both index methods return the text's length, not a parsed number.
/// </summary>
internal int ParseFirstIndex(string text)=>StringLength.Get(text);
public static Func<string,int> NameLength;
internal int ParseSecondIndex(string text)=>StringLength.Get(text);
public static Func<string,int> NameIndex;}
private sealed class CutFillParameters
{
public double threshold;
/// <summary>
/// Each predicate turns a comparison into 0 or 1 and compares it with a resource constant, so the
/// result depends on that constant as well as on the threshold.
/// </summary>
internal bool IsBelowThreshold(TriFace face)=>(threshold<=TriFaceMinElevationGetter.Get(face)?0:1)==ResourceConstants.GetConstant(234448);
/// <summary>
/// When the threshold is at or above the face minimum, this yields 1 only if the threshold is also
/// below the maximum. Otherwise the resource constant decides.
/// </summary>
internal bool IsInUpperBand(TriFace face)=>(threshold>=TriFaceMinElevationGetter.Get(face)?(threshold<TriFaceMaxZReader.Get(face)?1:0):ResourceConstants.GetConstant(234452))!=0;
internal bool IsAboveLowerBound(TriFace face)=>(threshold>=TriFaceMaxZReader.Get(face)?0:1)==ResourceConstants.GetConstant(234456);
internal bool IsOutsideBand(TriFace face)=>(threshold>TriFaceMinElevationGetter.Get(face)?((threshold<=TriFaceMaxZReader.Get(face)?0:1)==ResourceConstants.GetConstant(234460)?1:0):ResourceConstants.GetConstant(234464))!=0;}
private sealed class AboveBelowFilter
{
public AV_AboveBelow_VM viewModel;
/// <summary>
/// The elevation comes from the view model when the predicate is called, so later changes to the
/// view model affect the results.
/// </summary>
internal bool IsAboveMaximum(Triangle2 triangle)=>(AboveBelowElevationGetter.Get(viewModel)>=TriangleMaxElevationReader.Get(triangle)?0:1)==ResourceConstants.GetConstant(234468);
public double cutoff;
internal bool IsBelowMinimum(Triangle2 triangle)=>(AboveBelowElevationGetter.Get(viewModel)<=TriangleMinZGetter.Get(triangle)?0:1)==ResourceConstants.GetConstant(234472);
internal bool IsBelowMinimumStrict(Triangle2 triangle)=>(AboveBelowElevationGetter.Get(viewModel)<=TriangleMinZGetter.Get(triangle)?0:1)==ResourceConstants.GetConstant(234476);
/// <summary>
/// The cutoff field is used only by the band checks, not by the view-model checks.
/// </summary>
internal bool IsWithinCutoffBand(Triangle2 triangle)=>(cutoff>TriangleMinZGetter.Get(triangle)?(cutoff<TriangleMaxElevationReader.Get(triangle)?1:0):ResourceConstants.GetConstant(234480))!=0;
internal bool IsAboveMinimum(Triangle2 triangle)=>(AboveBelowElevationGetter.Get(viewModel)>=TriangleMaxElevationReader.Get(triangle)?0:1)==ResourceConstants.GetConstant(234484);
internal bool IsWithinLowerBand(Triangle2 triangle)=>(cutoff>TriangleMinZGetter.Get(triangle)?(cutoff<TriangleMaxElevationReader.Get(triangle)?1:0):ResourceConstants.GetConstant(234488))!=0;}
private sealed class AlignmentMatchFilter
{
public RulerOptions target;
/// <summary>
/// Alignments are matched by name text against the target ruler's alignment name.
/// </summary>
internal bool MatchesAlignment(Alignment alignment)=>TextEqualityTester.AreEqual(AlignmentNameReader.Get(alignment),RulerAlignmentNameReader.Get(target));}
private sealed class LowerBoundFilter
{
public double bound;
internal bool IsAtLeastBound(Triangle2 triangle)=>(bound>=TriangleMaxElevationReader.Get(triangle)?0:1)==ResourceConstants.GetConstant(234492);
/// <summary>
/// A bound strictly between the triangle's minimum and maximum yields 1. Outside that range, the
/// constant decides.
/// </summary>
internal bool IsWithinBound(Triangle2 triangle)=>(bound>TriangleMinZGetter.Get(triangle)?(bound<TriangleMaxElevationReader.Get(triangle)?1:0):ResourceConstants.GetConstant(234496))!=0;}
private sealed class TriRangeFilter
{
public double limit;
internal bool IsAtLeastLimit(Triangle2 triangle)=>(limit>=TriangleMaxElevationReader.Get(triangle)?0:1)==ResourceConstants.GetConstant(234500);
/// <summary>
/// This uses the same range test as LowerBoundFilter, applied to the limit field.
/// </summary>
internal bool IsWithinLimit(Triangle2 triangle)=>(limit>TriangleMinZGetter.Get(triangle)?(limit<TriangleMaxElevationReader.Get(triangle)?1:0):ResourceConstants.GetConstant(234504))!=0;}}}
