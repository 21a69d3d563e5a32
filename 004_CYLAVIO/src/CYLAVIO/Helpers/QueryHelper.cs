/*
 * Filters the rows of a DataTable with a small text query language made of field-operator-value
 * clauses joined by " And " and " Or ". SelectRowsWithQuery normalises spacing and parses each
 * clause. It checks the field against the table's columns and, for supported column types and
 * operators, hands the value to Compare, which runs the typed CompareValues overloads over the
 * rows. Each clause's matches are stored in order. A second walk over the same split then
 * intersects And-clauses through GetCommonRows on the first column and unions the Or-groups
 * without duplicates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace CYLAVIO.Helpers
{
    /// <summary>
    /// Holds no static fields; every member works only on its arguments, so the methods can be
    /// called in any order.
    /// </summary>
    public static class QueryHelper
    {
        /// <summary>
        /// Returns false, with SelectedRows empty, when a clause has no operator, splits into more
        /// than two parts, names a column missing from the table, or has a field ending in "Not ".
        /// Otherwise it returns true with the matched rows. And binds tighter than Or and there are
        /// no parentheses, so "A=1 And B=2 Or C=3" selects rows matching both A and B, plus rows
        /// matching C.
        /// </summary>
        public static bool SelectRowsWithQuery(DataTable table, string query, out List<DataRow> SelectedRows)
        {
            DataRowCollection rows = table.Rows;
            // One row list per clause, in the order the clauses appear across all Or-groups; the
            // second pass reads them back by a running index.
            List<List<DataRow>> totalRows = new();
            SelectedRows = new();

            // Spacing must go before splitting: otherwise "Age >= 30" would give field "Age " with
            // a trailing space, which matches no column.
            query = RemoveSpacesAroundOperators(query);

            // The connectives need a space on each side and exact casing; "or" and "AND" are not
            // split on and stay inside the clause text.
            string[] equalsQueries = query.Split(new[] { " Or " }, StringSplitOptions.None);
            foreach (string equalsQuery in equalsQueries)
            {
                string[] subQueries = equalsQuery.Split(new[] { " And " }, StringSplitOptions.None);
                foreach (string subQuery in subQueries)
                {
                    string[] parts = default;

                    //Vérifier le type de comparaison
                    var comparisonType = default(ComparisonType);
                    string field;
                    string value = "";
                    bool invSel = false;

                    // Operators are tested longest first. "<>" contains both "<" and ">", and ">="
                    // and "<=" contain "=", so testing "=" first would split "Age>=30" into field
                    // "Age>" and value "30".
                    if (subQuery.Contains("<>"))
                    {
                        parts = subQuery.Split(new[] { "<>" }, StringSplitOptions.None);
                        // Exactly one occurrence of the operator is accepted; "A=1=2" splits into
                        // three parts and fails the whole query.
                        if (parts.Length == 2)
                        {
                            field = parts[0];
                            value = parts[1];
                            comparisonType = ComparisonType.NotEquals;
                        }
                        else
                        {
                            //La requête est mal saisie
                            return false;
                        }
                    }
                    else if (subQuery.Contains(">="))
                    {
                        parts = subQuery.Split(new[] { ">=" }, StringSplitOptions.None);
                        if (parts.Length == 2)
                        {
                            field = parts[0];
                            value = parts[1];
                            comparisonType = ComparisonType.GreaterThanOrEqualTo;
                        }
                        else
                        {
                            //La requête est mal saisie
                            return false;
                        }
                    }
                    else if (subQuery.Contains("<="))
                    {
                        parts = subQuery.Split(new[] { "<=" }, StringSplitOptions.None);
                        if (parts.Length == 2)
                        {
                            field = parts[0];
                            value = parts[1];
                            comparisonType = ComparisonType.LessThanOrEqualTo;
                        }
                        else
                        {
                            //La requête est mal saisie
                            return false;
                        }
                    }
                    else if (subQuery.Contains("="))
                    {
                        parts = subQuery.Split(new[] { "=" }, StringSplitOptions.None);
                        if (parts.Length == 2)
                        {
                            field = parts[0];
                            value = parts[1];
                            comparisonType = ComparisonType.Equals;
                        }
                        else
                        {
                            //La requête est mal saisie
                            return false;
                        }
                    }
                    else if (subQuery.Contains(">"))
                    {
                        parts = subQuery.Split(new[] { ">" }, StringSplitOptions.None);
                        if (parts.Length == 2)
                        {
                            field = parts[0];
                            value = parts[1];
                            comparisonType = ComparisonType.GreaterThan;
                        }
                        else
                        {
                            //La requête est mal saisie
                            return false;
                        }
                    }
                    else if (subQuery.Contains("<"))
                    {
                        parts = subQuery.Split(new[] { "<" }, StringSplitOptions.None);
                        if (parts.Length == 2)
                        {
                            field = parts[0];
                            value = parts[1];
                            comparisonType = ComparisonType.LessThan;
                        }
                        else
                        {
                            //La requête est mal saisie
                            return false;
                        }
                    }
                    else
                    {
                        // A clause with none of the six operators fails the whole query.
                        return false;
                    }

                    // "Not " before the value inverts this sub-query, as it does before the field.
                    if (value.Contains("Not "))
                    {
                        invSel = true;
                        value = value.Replace("Not ", "");

                    }
                    // A value containing "InvSel" loses its last six characters, so "BobInvSel"
                    // becomes "Bob"; unlike "Not ", this does not set invSel.
                    if (value.Contains("InvSel"))
                    {
                        value = value.Substring(0,
                            value.Length - "InvSel".Length);
                    }
                    // A leading "Not " inverts the clause, so "Not Age>30" keeps the rows whose
                    // Age is 30 or less.
                    if (field.Contains("Not "))
                    {
                        if (field.StartsWith("Not "))
                        {
                            invSel = true;
                            field = field.Replace("Not ", "");
                        }
                        else if (field.EndsWith("Not "))
                        {
                            return false;
                        }
                    }
                    // Quotes are stripped from the field only, so a quoted field name matches the
                    // bare column name; quotes in the value are left in place.
                    field = EnleverGuillemets(field);
                    // ChampExistant does an exact, case-sensitive name match, and an unknown field
                    // fails the whole query.
                    if (ChampExistant(table, field))
                    {
                        Type type = table.Columns[field].DataType;
                        // String and bool columns only take "="; any other operator on them leaves
                        // this clause's list empty, so the clause matches nothing rather than
                        // failing. Inversion on text is written as "Name=Not Bob".
                        if (type == typeof(string))
                        {
                            if (comparisonType == ComparisonType.Equals)
                            {
                                Compare(rows, field, value, type, comparisonType, invSel,
                                        ref SelectedRows);
                            }
                        }

                        else if (type == typeof(int))
                        {
                            // Numeric and date values must parse first, and a value that does not
                            // parse leaves this clause's list empty. The parsed result is not
                            // passed on; Compare converts the text again.
                            if (CanConvert(value, typeof(int), out object res))
                            {
                                int intValue = (int)res;
                                Compare(rows, field, value, type, comparisonType, invSel,
                                        ref SelectedRows);
                            }
                        }

                        else if (type == typeof(double))
                        {
                            if (CanConvert(value, typeof(double), out object res))
                            {
                                double dValue = (double)res;
                                Compare(rows, field, value, type, comparisonType, invSel,
                                        ref SelectedRows);
                            }
                        }
                        else if (type == typeof(bool))
                        {
                            // The bool value is not checked with CanConvert; Compare converts the
                            // text itself through Convert.ChangeType.
                            if (comparisonType == ComparisonType.Equals)
                            {
                                Compare(rows, field, value, type, comparisonType, invSel,
                                        ref SelectedRows);
                            }

                        }

                        else if (type == typeof(DateTime))
                        {
                            if (CanConvert(value, typeof(DateTime), out object res))
                            {
                                DateTime dateValue = (DateTime)res;
                                Compare(rows, field, value, type, comparisonType, invSel,
                                        ref SelectedRows);
                            }
                        }
                    }
                    else
                    {
                        return false;

                    }
                    // The list is added even when empty, so that its index still matches the
                    // clause position the second pass expects.
                    totalRows.Add(SelectedRows);
                    SelectedRows = new();
                }
            }

            // From here SelectedRows collects the final union; the per-clause lists are now held
            // only in totalRows.
            SelectedRows = new();

            // Splitting the same normalised query again reproduces the first pass's clause counts.
            // Trace for "A=1 And B=2 Or C=3": totalRows holds [A, B, C]. Group one starts at count
            // 0, intersects A with totalRows[1] and leaves count at 1, and the increment after the
            // loop moves it to 2. Group two then reads C alone at index 2.
            string[] andQueries = query.Split(new[] { " Or " }, StringSplitOptions.None);
            int count = 0;
            List<List<DataRow>> andCommonRowsList = new();
            foreach (string andQuery in andQueries)
            {
                string[] orQueries = andQuery.Split(new[] { " And " }, StringSplitOptions.None);
                List<DataRow> andCommonRows = new();
                List<DataRow> commonRows = totalRows[count];
                // A lone clause is taken as it is; with several, the loop folds each following
                // clause into the running intersection.
                if (orQueries.Length == 1) andCommonRows = totalRows[count];
                for (int i = 1; i < orQueries.Length; i++)
                {
                    andCommonRows = new();
                    List<DataRow> list2 = totalRows[count + 1];
                    // Two rows count as the same when their first-column values are equal; the
                    // kept rows come from commonRows, in its order.
                    GetCommonRows(commonRows, list2,
                                   table.Columns[0].ColumnName,
                                   ref andCommonRows);
                    commonRows = andCommonRows;
                    count += 1;
                }
                // Steps past the group's last clause, so the next group starts on its own first
                // list.
                count += 1;
                andCommonRowsList.Add(andCommonRows);
            }
            // Union of the Or-groups: a row reached by several groups is added once, at its first
            // appearance.
            foreach (List<DataRow> commonRows in andCommonRowsList)
            {
                foreach (DataRow andCommonRow in commonRows)
                {
                    if (SelectedRows.Contains(andCommonRow) == false)
                    {
                        SelectedRows.Add(andCommonRow);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Keeps each row of list1 whose columnName value equals, via object.Equals, that of some
        /// row in list2, and appends it to commonRows in list1's order. The break stops after the
        /// first match, so each row of list1 is added at most once. An empty list on either side
        /// adds nothing.
        /// </summary>
        public static void GetCommonRows(List<DataRow> list1, List<DataRow> list2, string columnName, ref List<DataRow> commonRows)
        {
            foreach (DataRow row1 in list1)
            {
                foreach (DataRow row2 in list2)
                {
                    if (row1[columnName].Equals(row2[columnName]))
                    {
                        commonRows.Add(row1);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Adds to dataRows each row whose field, converted to type, satisfies comparisonType
        /// against value, with the outcome flipped when invSel is set. Rows already in dataRows are
        /// not added again. A null value adds nothing.
        /// </summary>
        public static void Compare(DataRowCollection rows, string field,
                                    object value, Type type,
                                    ComparisonType comparisonType,
                                    bool invSel,
                                    ref List<DataRow> dataRows)
        {
            if (value != null)
            {
                foreach (DataRow row in rows)
                {
                    // Cells holding DBNull are skipped before conversion, so they are never
                    // selected, even by an inverted clause.
                    if (row[field] != DBNull.Value)
                    {
                        object rowValue;
                        object refValue;
                        bool result = false;
                        // Both sides go through Convert.ChangeType, which parses text with the
                        // current culture; value text that cannot be converted to the column type
                        // throws here.
                        rowValue = Convert.ChangeType(row[field],
                                                      type);
                        refValue = Convert.ChangeType(value,
                                                      type);
                        if (type == typeof(int))
                        {
                            result = CompareValues((int)rowValue,
                                                   (int)refValue, comparisonType);
                        }
                        else if (type == typeof(double))
                        {
                            result = CompareValues((double)rowValue,
                                                   (double)refValue, comparisonType);
                        }
                        else if (type == typeof(DateTime))
                        {
                            result = CompareValues((DateTime)rowValue,
                                                   (DateTime)refValue, comparisonType);
                        }
                        else if (type == typeof(string))
                        {
                            result = CompareValues(rowValue.ToString(),
                                                   refValue.ToString(), comparisonType);
                        }
                        else if (type == typeof(bool))
                        {
                            result = CompareValues((bool)rowValue,
                                                        (bool)refValue, comparisonType);
                        }
                        // Inversion is applied after the comparison: with invSel and ">", rows
                        // whose value is equal to or below the reference are kept.
                        if (invSel) result = result == false;
                        if (result == true)
                        {
                            if (dataRows.Contains(row) == false)
                            {
                                dataRows.Add(row);
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Maps each operator onto the integer comparison; Null and any other member reach the
        /// default branch and throw ArgumentException.
        /// </summary>
        private static bool CompareValues(int value1, int value2,
                                    ComparisonType comparisonType)
        {
            switch (comparisonType)
            {
                case ComparisonType.GreaterThan:
                    return value1 > value2;
                case ComparisonType.LessThan:
                    return value1 < value2;
                case ComparisonType.GreaterThanOrEqualTo:
                    return value1 >= value2;
                case ComparisonType.LessThanOrEqualTo:
                    return value1 <= value2;
                case ComparisonType.Equals:
                    return value1 == value2;
                case ComparisonType.NotEquals:
                    return value1 != value2;
                default:
                    throw new ArgumentException("Unsupported " +
                                                "comparison type:" +
                                                comparisonType);
            }
        }
        /// <summary>
        /// Same mapping for double. Equals and NotEquals use exact equality, so 0.1 + 0.2 is not
        /// equal to 0.3.
        /// </summary>
        private static bool CompareValues(double value1, double value2,
                                    ComparisonType comparisonType)
        {
            switch (comparisonType)
            {
                case ComparisonType.GreaterThan:
                    return value1 > value2;
                case ComparisonType.LessThan:
                    return value1 < value2;
                case ComparisonType.GreaterThanOrEqualTo:
                    return value1 >= value2;
                case ComparisonType.LessThanOrEqualTo:
                    return value1 <= value2;
                case ComparisonType.Equals:
                    return value1 == value2;
                case ComparisonType.NotEquals:
                    return value1 != value2;
                default:
                    throw new ArgumentException("Unsupported " +
                                                "comparison type:" +
                                                comparisonType);
            }
        }
        /// <summary>
        /// Same mapping for DateTime; the operators compare ticks and ignore Kind.
        /// </summary>
        private static bool CompareValues(DateTime value1, DateTime value2,
                                   ComparisonType comparisonType)
        {
            switch (comparisonType)
            {
                case ComparisonType.GreaterThan:
                    return value1 > value2;
                case ComparisonType.LessThan:
                    return value1 < value2;
                case ComparisonType.GreaterThanOrEqualTo:
                    return value1 >= value2;
                case ComparisonType.LessThanOrEqualTo:
                    return value1 <= value2;
                case ComparisonType.Equals:
                    return value1 == value2;
                case ComparisonType.NotEquals:
                    return value1 != value2;
                default:
                    throw new ArgumentException("Unsupported " +
                                                "comparison type:" +
                                                comparisonType);
            }
        }

        /// <summary>
        /// Text supports only Equals, compared ordinally and ignoring case, so "bob" matches "Bob";
        /// every other operator throws ArgumentException.
        /// </summary>
        private static bool CompareValues(string value1, string value2,
                                   ComparisonType comparisonType)
        {
            if (comparisonType == ComparisonType.Equals)
            {
                return String.Equals(value1, value2,
                                     StringComparison.OrdinalIgnoreCase);
            }
            else throw new ArgumentException("Unsupported " +
                                            "comparison type:" +
                                            comparisonType);
        }
        /// <summary>
        /// Booleans support only Equals; every other operator throws ArgumentException.
        /// </summary>
        private static bool CompareValues(bool value1, bool value2,
                                                ComparisonType comparisonType)
        {
            if (comparisonType == ComparisonType.Equals)
            {
                return value1 == value2;
            }

            else throw new ArgumentException("Unsupported" +
                                                   " comparison type:" +
                                            comparisonType);
        }

        //Convertir
        public static bool CanConvert(string value, Type type, out object res)
        {
            // res stays null and false is returned when the text does not parse, or when type is
            // not int, double, bool or DateTime.
            res = null;

            if (type == typeof(int))
            {
                if (Int32.TryParse(value, out int i))
                {
                    res = i;
                    return true;
                }
            }
            else if (type == typeof(double))
            {
                // Int32 and Double parsing use the current culture's number format, so the same
                // text can parse differently on machines with other settings.
                if (Double.TryParse(value, out double d))
                {
                    res = d;
                    return true;
                }
            }
            else if (type == typeof(bool))
            {
                if (Boolean.TryParse(value, out bool b))
                {
                    res = b;
                    return true;
                }
            }
            else if (type == typeof(DateTime))
            {
                // Dates are parsed with the current culture and RoundtripKind, so a value ending
                // in Z yields a DateTime of Utc kind.
                if (DateTime.TryParse(value, null,
                    DateTimeStyles.RoundtripKind, out DateTime d))
                {
                    res = d;
                    return true;
                }
            }

            return false;
        }
        //Convertir

        //Existence
        private static bool ChampExistant(DataTable table, string champs)
        {
            // A linear scan using ordinal, case-sensitive ==, so "age" does not match a column
            // named "Age".
            foreach (DataColumn item in table.Columns)
            {
                if (item.ColumnName == champs) return true;
            }
            return false;
        }
        //Existence

        //EnleverGuillemets
        private static string RemoveSpacesAroundOperators(string input)
        {
            // Removes any whitespace run directly before or after <, = or >, so "Name = Not Bob"
            // becomes "Name=Not Bob"; spaces elsewhere, including those around And and Or, are
            // kept.
            string pattern = @"\s+(?=[<=>])|(?<=[<=>])\s+";
            string trimmedInput = System.Text.RegularExpressions.
                                  Regex.Replace(input,
                                                pattern, "");
            return trimmedInput;
        }
        /// <summary>
        /// Removes every double quote, wherever it appears in the string.
        /// </summary>
        private static string EnleverGuillemets(string input)
        {
            string trimmedInput = input.
                                  Replace("\"", "");
            return trimmedInput;
        }
        //EnleverGuillemets

        public enum ComparisonType
        {
            /// <summary>
            /// The six operators SelectRowsWithQuery recognises map one-to-one onto the first six
            /// members.
            /// </summary>
            GreaterThan,
            LessThan,
            GreaterThanOrEqualTo,
            LessThanOrEqualTo,
            Equals,
            NotEquals,
            /// <summary>
            /// The parser never assigns Null, and every CompareValues overload throws
            /// ArgumentException for it.
            /// </summary>
            Null
        }
    }
}
