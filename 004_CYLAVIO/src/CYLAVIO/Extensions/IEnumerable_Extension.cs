using System;
using System.Collections.Generic;
using System.Linq;

namespace CYLAVIO.Extensions
{
    public static class IEnumerable_Extension
    {
        /// <summary>
        /// This method groups given list of objects and returns only distinctless group of objects by given group properties
        /// Example: From list of layers, we need all layers which have distinct COLOR_NO, this method will return all layers
        /// excluding one of the layer (first layer) which contains same COLOR_NO Ex. extList.getMoreThanOnceRepeated(item => item.COLOR_NO);
        /// Another Ex: extList.getMoreThanOnceRepeated(item => new { item.COUNTRY, item.STATE })
        /// </summary>
        /// <typeparam name="T">Any Class</typeparam>
        /// <param name="extList">List of objects of type T</param>
        /// <param name="groupProps">Properties of type T, that needs to be used for grouping and filtering out the list, Ex: item => item.COLOR_NO</param>
        public static IEnumerable<T> getMoreThanOnceRepeated<T>(this IEnumerable<T> extList, Func<T, object> groupProps) where T : class
        {
            // Returns every item after the first in each key group, so items with unique keys are
            // never returned. The key selector returns object, so anonymous-type keys compare by
            // value; boxed value-type keys compare with Equals.
            return extList.GroupBy(groupProps).SelectMany(c => c.Skip(1));
        }

        /// <summary>
        /// This method groups given list of objects and returns only repeated group of objects by given group properties
        /// Example: From list of layers, we need all layers which have same COLOR_NO, this method will return all layers
        /// including one of the layer (first layer) which contains same COLOR_NO
        /// Ex. extList.getAllRepeated(item => item.COLOR_NO);
        /// Another Ex: extList.getAllRepeated(item => new { item.COUNTRY, item.STATE })
        /// </summary>
        /// <typeparam name="T">Any Class</typeparam>
        /// <param name="extList">List of objects of type T</param>
        /// <param name="groupProps">Properties of type T, that needs to be used for 
        /// grouping and filtering out the list, Ex: item => item.COLOR_NO</param>
        /// <returns>IEnumerable of objects of type T, which have duplicates</returns>
        public static IEnumerable<T> getAllRepeated<T>(this IEnumerable<T> extList, Func<T, object> groupProps) where T : class
        {
            // Returns every member of each group with two or more items, first occurrence
            // included, in first-seen group order. Count() enumerates each group once more; an
            // empty source yields an empty result.
            return extList.GroupBy(groupProps).Where(c => c.Count() > 1).SelectMany(c => c);
        }
    }
}
