using System;
using System.Linq;
using System.Runtime.InteropServices;
using Singletons;

namespace CYLAVIO.Models.ArcShapeFile
{
    /// <summary>
    /// A field of the shapefile's attribute table
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("A977E6A5-7C5E-4fdd-859C-B53BE4C60433")]
    public class Field : DbfFieldBase
    {
        private object _value = null;
        private string _attr = null;
        private string _name = "";
        private eFieldType _type = (eFieldType)ResourceConstants.ReadInt32(164812);
        private short _size = (short)ResourceConstants.ReadInt32(164816);
        private short _decimal = (short)ResourceConstants.ReadInt32(164820);
        private object _origValue = null;


        /// <summary>
        /// The name of the field
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// The type of the field
        /// </summary>
        public eFieldType Type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// The maximum size of the field
        /// </summary>
        public short Size
        {
            get { return _size; }
            set { _size = value; }
        }
        /// <summary>
        /// The number of decimal places for the field
        /// </summary>
        public short Decimal
        {
            get { return _decimal; }
            set { _decimal = value; }
        }
        /// <summary>
        /// The value of this field
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                //check to see if the new value is different than the current one
                //if so, set the Edit flag
                if (_value == value)
                    Vessel.PrimaryToggle = false;
                else
                {
                    Vessel.PrimaryToggle = true;
                    _value = value;
                }
            }
        }

        /// <summary>
        /// True indicates that this field is marked for deletion
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                // Deletion is not a separate flag. It is read from whether the attribute string
                // carries the delete marker, so Delete and UnDelete only act through that string.
                if (TextContainmentChecker.Contains(_attr, StringTable.ReadInternedString(71564)))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// String representing the field attributes mostly used to mark a field as deleted
        /// </summary>
        internal string DeleteMark
        {
            get { return _attr; }
            set { _attr = value; }
        }

        /// <summary>
        /// Modifies the definition of this field.
        /// </summary>
        /// <param name="Name">New Name of the field</param>
        /// <param name="Type">New data type of the field</param>
        public void Modify(string Name, eFieldType Type)
        {
            ModifyField(Name, Type, (short)ResourceConstants.ReadInt32(164672), (short)ResourceConstants.ReadInt32(164676));
        }
        /// <summary>
        /// Modifies the definition of this field.
        /// </summary>
        public void Modify(string Name, eFieldType Type, short Size)
        {
            ModifyField(Name, Type, Size, (short)ResourceConstants.ReadInt32(164680));
        }
        /// <summary>
        /// Modifies the definition of this field.
        /// </summary>
        public void Modify(string Name, eFieldType Type, short Size, short Decimal)
        {
            ModifyField(Name, Type, Size, Decimal);
        }
        /// <summary>
        /// Modifies the definition of this field.
        /// </summary>
        public void Modify(string Name, short Size)
        {
            // Overloads without a type pass _origValue, which ModifyField treats as "type not
            // given", so the current type and its default size and decimals are left alone.
            ModifyField(Name, _origValue, Size, (short)ResourceConstants.ReadInt32(164684));
        }
        /// <summary>
        /// Modifies the definition of this field.
        /// </summary>
        public void Modify(string Name)
        {
            ModifyField(Name, _origValue, (short)ResourceConstants.ReadInt32(164688), (short)ResourceConstants.ReadInt32(164692));
        }
        /// <summary>
        /// Modifies the definition of this field.
        /// </summary>
        public void Modify(string Name, short Size, short Decimal)
        {
            ModifyField(Name, _origValue, Size, Decimal);
        }
        /// <summary>
        /// Modifies the definition of this field.
        /// </summary>
        public void Modify(eFieldType Type, short Size, short Decimal)
        {
            // A null name means the field keeps its current name.
            ModifyField(null, Type, Size, Decimal);
        }
        /// <summary>
        /// Modifies the definition of this field.
        /// </summary>
        public void Modify(short Size, short Decimal)
        {
            ModifyField(null, _origValue, Size, Decimal);
        }
        /// <summary>
        /// Modifies the definition of this field.
        /// </summary>
        public void Modify(short Size)
        {
            ModifyField(null, _origValue, Size, (short)ResourceConstants.ReadInt32(164696));
        }

        private void ModifyField(string Name, object Type, short Size, short Decimal)
        {
            short defaultsize = (short)ResourceConstants.ReadInt32(164700);
            short defaultdecimal = (short)ResourceConstants.ReadInt32(164704);

            //check to see if this field is deleted
            if (TextEqualityTester.AreEqual(_attr, StringTable.ReadInternedString(71564)))
                return;

            //check to see if any properties are changed
            if (Name != null & StringDifferenceChecker.Differs(_name, TextUpperCaseConverter.Normalize(Name)))
            {
                // Each changed property appends its own marker to the attribute string, so one
                // call can record several kinds of change.
                _attr = SingletonHolder11812.CreateString(_attr, StringTable.ReadInternedString(126914));
                _name = TextUpperCaseConverter.Normalize(Name);
            }
            //check for field type
            if ((Type == _origValue ? 1 : 0) == ResourceConstants.ReadInt32(164708))
            {
                _attr = SingletonHolder11812.CreateString(_attr, StringTable.ReadInternedString(169544));
                // Two particular Size arguments pick a fallback default size here. A type with its
                // own case in the switch below replaces that fallback.
                if (Size == ResourceConstants.ReadInt32(164712))
                    defaultsize = (short)ResourceConstants.ReadInt32(164716);
                else if (Size == ResourceConstants.ReadInt32(164720))
                    defaultsize = (short)ResourceConstants.ReadInt32(164724);

                eFieldType ftype = (eFieldType)Type;
                // Cases are offsets from a base constant rather than raw enum values. Case 9 sets
                // only the default decimals, and types without a case keep the defaults chosen
                // earlier.
                switch ((int)ftype - ResourceConstants.ReadInt32(164728))
                {
                    case 0:
                        defaultdecimal = (short)ResourceConstants.ReadInt32(164732);
                        defaultsize = (short)ResourceConstants.ReadInt32(164736);
                        break;
                    case 7:
                        defaultdecimal = (short)ResourceConstants.ReadInt32(164740);
                        defaultsize = (short)ResourceConstants.ReadInt32(164744);
                        break;
                    case 6:
                        defaultdecimal = (short)ResourceConstants.ReadInt32(164748);
                        defaultsize = (short)ResourceConstants.ReadInt32(164752);
                        break;
                    case 3:
                        defaultdecimal = (short)ResourceConstants.ReadInt32(164756);
                        defaultsize = (short)ResourceConstants.ReadInt32(164760);
                        break;
                    case 2:
                        defaultdecimal = (short)ResourceConstants.ReadInt32(164764);
                        defaultsize = (short)ResourceConstants.ReadInt32(164768);
                        break;
                    case 5:
                        defaultdecimal = (short)ResourceConstants.ReadInt32(164772);
                        defaultsize = (short)ResourceConstants.ReadInt32(164776);
                        break;
                    case 9:
                        defaultdecimal = (short)ResourceConstants.ReadInt32(164780);
                        break;
                }
                // The size marker is appended only when the type default actually differs from the
                // current size.
                if ((defaultsize == _size ? 1 : 0) == ResourceConstants.ReadInt32(164784))
                {
                    _attr = SingletonHolder11812.CreateString(_attr, StringTable.ReadInternedString(31028));
                    _size = defaultsize;
                }
                _type = (eFieldType)Type;
            }
            //check the field size
            if ((Size == ResourceConstants.ReadInt32(164788) ? 1 : 0) == ResourceConstants.ReadInt32(164792))
            {
                if ((Size == _size ? 1 : 0) == ResourceConstants.ReadInt32(164796))
                {
                    _attr = SingletonHolder11812.CreateString(_attr, StringTable.ReadInternedString(31028));
                    _size = Size;
                }
            }
            //check the Field decimal value
            if ((Decimal == ResourceConstants.ReadInt32(164800) ? 1 : 0) == ResourceConstants.ReadInt32(164804))
            {
                // An explicit decimal count is stored and marked only when it differs from the
                // current one.
                if ((Decimal == _decimal ? 1 : 0) == ResourceConstants.ReadInt32(164808))
                {
                    _attr = SingletonHolder11812.CreateString(_attr, StringTable.ReadInternedString(28315));
                    _decimal = Decimal;
                }
            }
            else
            {
                // When Decimal equals the "not given" value, decimals fall back to the default
                // even if the type did not change. No marker is appended, so the attribute string
                // does not record this reset.
                _decimal = defaultdecimal;
            }
        }
        /// <summary>
        /// Marks a field as deleted.
        /// </summary>
        public void Delete()
        {
            // Appends the delete marker, and IsDeleted and ModifyField check for that marker.
            _attr = SingletonHolder11812.CreateString(_attr, StringTable.ReadInternedString(71564));
        }
        /// <summary>
        /// Unmarks the field as Deleted.
        /// </summary>
        public void UnDelete()
        {
            // Strips the delete marker from the attribute string and keeps any other change
            // markers.
            _attr = TextSubstringReplacer.Replace(_attr, StringTable.ReadInternedString(71564), "");
        }
    }

}
