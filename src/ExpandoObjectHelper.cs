/*
 * Turns an XML element tree into nested ExpandoObject and List<object> values attached to a
 * dynamic parent. Parse recurses over child elements, and AddProperty either appends to a list or
 * sets a named key on an expando. Names passed in knownLists are kept in a static field that later
 * calls, including every recursive one, reuse until a non-null list replaces it. Leaf elements
 * become trimmed text, and attributes become trimmed string properties.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Xml.Linq;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    public class ExpandoObjectHelper
    {
        /// <summary>
        /// Shared by all calls; while null or empty, no element name is forced into a list.
        /// </summary>
        private static List<string> _knownLists;

        public static void Parse(dynamic parent, XElement node, List<string> knownLists = null)
        {
            if (knownLists != null)
            {
                _knownLists = knownLists;
            }

            var groups = node.Elements();
            // Sorts children by how many siblings share each name, so the most repeated name comes
            // first and ties keep document order.
            var orderedGroups = groups.OrderByDescending((elt) => node.Elements(elt.Name.LocalName).Count());

            if (node.HasElements)
            {
                var eltCount = node.Elements(orderedGroups.First().Name.LocalName).Count();
                bool foundKnownList = false;
                if (_knownLists != null && _knownLists.Count > 0)
                {
                    foundKnownList = (from el in node.Elements()
                                      where _knownLists.Contains(el.Name.LocalName)
                                      select el).Any();
                }

                // List mode example: <r><i>1</i><i>2</i><n>x</n></r> gives eltCount 2, so parent.r
                // becomes an expando with i = ["1","2"] and n = "x".
                if (eltCount > 1 || foundKnownList)
                {
                    var subList = new ExpandoObject();
                    List<object> list = null;
                    string previousName = string.Empty;

                    foreach (var group in orderedGroups)
                    {
                        // When the name changes, the list already stored under that name goes on:
                        // two names with the same count can interleave in document order.
                        if (group.Name.LocalName != previousName)
                        {
                            object existing;
                            ((IDictionary<string, object>)subList).TryGetValue(group.Name.LocalName, out existing);
                            list = existing as List<object> ?? new List<object>();
                            previousName = group.Name.LocalName;
                        }

                        if (group.HasElements || node.Elements(group.Name.LocalName).Count() > 1 ||
                            (_knownLists != null && _knownLists.Contains(group.Name.LocalName)))
                        {
                            // The child is parsed with the list as its parent, so AddProperty
                            // appends its value and drops its name.
                            Parse(list, group);
                            // This runs once per element, storing the same list under the same key.
                            AddProperty(subList, group.Name.LocalName, list);
                        }
                        else
                        {
                            Parse(subList, group);
                        }
                    }

                    foreach (var attribute in node.Attributes())
                    {
                        // Attributes are written after the children here, so an attribute
                        // overrides a child of the same name.
                        AddProperty(subList, attribute.Name.ToString(), attribute.Value.Trim());
                    }

                    AddProperty(parent, node.Name.ToString(), subList);
                }
                else
                {
                    // Every child name is unique and none is known, so a plain object is built;
                    // attributes are written first, and a child of the same name overrides them.
                    var theObject = new ExpandoObject();
                    foreach (var attribute in node.Attributes())
                    {
                        AddProperty(theObject, attribute.Name.ToString(), attribute.Value.Trim());
                    }

                    foreach (var group in orderedGroups)
                    {
                        Parse(theObject, group);
                    }

                    AddProperty(parent, node.Name.ToString(), theObject);
                }
            }
            else
            {
                // Leaf element: its trimmed text becomes the value.
                AddProperty(parent, node.Name.ToString(), node.Value.Trim());
            }
        }

        private static void AddProperty(dynamic parent, string name, object value)
        {
            // A list parent ignores the name, an ExpandoObject is set by key and overwrites a
            // duplicate, and any other parent is left unchanged.
            if (parent is List<object>)
            {
                (parent as List<object>).Add(value);
            }
            else
            {
                var dict = parent as IDictionary<string, object>;
                if (dict != null)
                {
                    dict[name] = value;
                }
            }
        }
    }
}
