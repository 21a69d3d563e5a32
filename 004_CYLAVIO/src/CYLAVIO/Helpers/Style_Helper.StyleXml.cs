/*
 * Turns one ProfileStyle into a single XElement. The element's name and every child name come from
 * an interned string read from StringTable and passed through XNameFactory. For each child, one
 * value is read from the style through its own reader delegate, and the resulting attribute or
 * element object is stored in an object array. The array's length and every slot index are read
 * from ResourceConstants rather than written as literals. Once all slots are assigned, the name
 * and array go to XmlElementContentBuilder, and its result is returned; nothing is kept between
 * calls, so each call repeats every lookup and read.
 */
using CYLAVIO.Models.Topography;
using Singletons;
using System.Xml.Linq;

namespace CYLAVIO.Helpers
{
    public partial class Style_Helper
    {
        /// <summary>
        /// The style is only read here, through delegate fields of this partial class. If any
        /// lookup, reader or factory throws, the exception leaves the method and the local array is
        /// dropped, so no partly filled element is ever returned.
        /// </summary>
        private static XElement ProfileStyleToXml( ProfileStyle style )
        {
            // The root name is resolved first, through the same StringTable-then-XNameFactory pair
            // that each child name below uses.
            XName name = XNameFactory.Invoke( StringTable.ReadInternedString( 1992 ) );
            // The array length comes from a resource lookup. Every slot index read below must be
            // less than that length, or the assignment throws IndexOutOfRangeException. A slot
            // that no line assigns keeps its default null.
            object[] children = new object[ ResourceConstants.ReadInt32( 122972 ) ];
            // For each assignment, C# evaluates the slot index before the right-hand side, so the
            // ResourceConstants read happens before the style reader runs. These first two slots
            // are built with StyleXmlAttributeFactory instead of XElementFactory, so they are
            // handed over as attribute objects rather than child elements.
            children[ ResourceConstants.ReadInt32( 122976 ) ] = StyleXmlAttributeFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 25709 ) ) , ProfileStyleNameGetter.Invoke( style ) );
            // ProfileStyleNameAccessor is a different delegate from ProfileStyleNameGetter on the
            // line above, so the two attributes are filled independently from the same style.
            children[ ResourceConstants.ReadInt32( 122980 ) ] = StyleXmlAttributeFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 25733 ) ) , ProfileStyleNameAccessor.Invoke( style ) );
            // From here to the end, every slot is filled through XElementFactory with one name and
            // one value read from the style. The readers run once each, in the order of these
            // lines.
            children[ ResourceConstants.ReadInt32( 122984 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 97776 ) ) , ProfileBorderLayerReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 122988 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 97713 ) ) , ProfileTitleLayerReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 122992 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 97734 ) ) , ProfileTitleHeightReader.Invoke( style ) );
            // Only this value and the one from ProfileVGridStyleReader are converted with ToString
            // before being passed, so the factory gets their text form. ToString is called
            // directly on the reader's result, so a null result would throw NullReferenceException
            // here.
            children[ ResourceConstants.ReadInt32( 122996 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 95819 ) ) , ProfileTitleLocationReader.Invoke( style ).ToString() );
            children[ ResourceConstants.ReadInt32( 123000 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 97749 ) ) , ProfileTitleEnabledReader.Invoke( style ) );
            // ProfileStyleNameReader is a third delegate on the same style; its value becomes a
            // child element, kept apart from the two attributes set above.
            children[ ResourceConstants.ReadInt32( 123004 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 97799 ) ) , ProfileStyleNameReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123008 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 97832 ) ) , ProfileLineThicknessReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123012 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 97873 ) ) , ProfileHGridFlagReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123016 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 97900 ) ) , ProfileHGridLayerReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123020 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 97923 ) ) , ProfileHGridIntervalReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123024 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 97952 ) ) , ProfileVerticalGridChecker.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123028 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 97979 ) ) , VerticalGridLayerGetter.Invoke( style ) );
            // This is the second ToString conversion, with the same null behaviour as on the title
            // location line.
            children[ ResourceConstants.ReadInt32( 123032 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98002 ) ) , ProfileVGridStyleReader.Invoke( style ).ToString() );
            children[ ResourceConstants.ReadInt32( 123036 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98025 ) ) , VerticalGridIntervalGetter.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123040 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98054 ) ) , ProfileVerticalTickSizeReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123044 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98073 ) ) , ProfileVerticalAxisLabelReader.Invoke( style ) );
            // Slot positions come from the ResourceConstants reads, not from the order of these
            // lines, so moving a line does not by itself move its child within the array.
            children[ ResourceConstants.ReadInt32( 123048 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 153078 ) ) , ProfileVAxisHeaderTextReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123052 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 153115 ) ) , ProfileVAxisHeaderFlagReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123056 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 95713 ) ) , ProfileVerticalHeaderTextHeightReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123060 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 154660 ) ) , ProfileHClipChecker.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123064 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 154671 ) ) , ProfileVClipFlagReader.Invoke( style ) );
            // FontFamilyCache is invoked with the style just like the readers around it, and its
            // value becomes this child's content unchanged.
            children[ ResourceConstants.ReadInt32( 123068 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 95734 ) ) , FontFamilyCache.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123072 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 95765 ) ) , VerticalLabelTextHeightGetter.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123076 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98100 ) ) , ProfileVLabelLayerReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123080 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98123 ) ) , ProfileHAxisLabelFlagReader.Invoke( style ) );
            // Each reader gets the style as its only argument and never sees another child's
            // value, so every child depends only on the style and its own reader.
            children[ ResourceConstants.ReadInt32( 123084 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98152 ) ) , ProfileDataTableFlagReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123088 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98179 ) ) , ProfileHLabelLayerReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123092 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98202 ) ) , ProfileHLabelIntervalReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123096 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98233 ) ) , ProfileHLabelTextHeightReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123100 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98252 ) ) , ProfileHTickSizeReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123104 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98271 ) ) , ProfileHLabelDecimalsReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123108 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 153175 ) ) , ProfileVerticalLabelDecimalsReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123112 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 96040 ) ) , ProfileChainageFormatReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123116 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98290 ) ) , ProfileRowHeightReader.Invoke( style ) );
            // The XName values are not cached anywhere in this method, so serializing many styles
            // repeats every StringTable read and XNameFactory call for each style.
            children[ ResourceConstants.ReadInt32( 123120 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 96155 ) ) , ProfileStyleVerticalScaleGetter.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123124 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98309 ) ) , ProfileVerticalScaleReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123128 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 96207 ) ) , ProfileAnnotationScaleReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123132 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 153194 ) ) , ProfileHeaderVisibilityReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123136 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 153246 ) ) , ProfileHHeaderTextHeightReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123140 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98334 ) ) , ProfileDataTableVisibilityReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123144 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98359 ) ) , ProfileChainageLabelLayerReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123148 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98386 ) ) , ProfileChainageLabelHeightReader.Invoke( style ) );
            // No value is checked or clamped here. Whatever a reader returns, such as an index or
            // a text height, goes to the factory as is, so any range rules for these values are
            // not part of this method.
            children[ ResourceConstants.ReadInt32( 123152 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98407 ) ) , ProfileChainageLabelIndexReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123156 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98432 ) ) , ProfileElevationLabelVisibilityReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123160 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98471 ) ) , ProfileElevationLabelLayerReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123164 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98512 ) ) , ProfileElevLabelHeightReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123168 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98547 ) ) , ProfileElevationLabelIndexReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123172 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98586 ) ) , ProfileIntDistVisibilityReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123176 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98609 ) ) , ProfileStyleSlopeIndexReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123180 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98644 ) ) , ProfileIntDistLayerReader.Invoke( style ) );
            // To add a property, give it a new slot index that is less than the length read on the
            // array line and not used by any other line. A repeated index makes the later
            // assignment replace the earlier child in the array.
            children[ ResourceConstants.ReadInt32( 123184 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98679 ) ) , IntervalDistanceLabelHeightGetter.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123188 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98708 ) ) , ProfileSlopeDisplayChecker.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123192 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98727 ) ) , ProfileSlopeLabelIndexReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123196 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98758 ) ) , ProfileSlopeLabelLayerReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123200 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98791 ) ) , ProfileSlopeTextHeightReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123204 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98818 ) ) , ProfileLeftPaddingReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123208 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98841 ) ) , ProfileRightPaddingReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123212 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98866 ) ) , BelowDatumDistanceGetter.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123216 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 98901 ) ) , ProfileBelowDatumReader.Invoke( style ) );
            // The last four slots, like most of the list, pass the reader's value straight to
            // XElementFactory with no conversion.
            children[ ResourceConstants.ReadInt32( 123220 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 153217 ) ) , ChainageBandHeaderGetter.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123224 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 153267 ) ) , ElevationBandHeaderGetter.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123228 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 153310 ) ) , ProfileChainageHeaderReader.Invoke( style ) );
            children[ ResourceConstants.ReadInt32( 123232 ) ] = XElementFactory.Invoke( XNameFactory.Invoke( StringTable.ReadInternedString( 153347 ) ) , ProfileSlopeHeaderReader.Invoke( style ) );
            // The root name and the filled array are passed together. Nothing touches the array
            // after this point, and the builder's result is returned unchanged as the XElement.
            return XmlElementContentBuilder.Invoke( name , children );
        }
    }
}
