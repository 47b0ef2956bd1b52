/*
 * Attribute attaching display text to enum members, read back by GetDescription.
 */
using System;

namespace Constants.Enumeration
{
    public class DescriptionEnum : Attribute
    {
        private string value;

        public DescriptionEnum(string value)
        {
            this.value = value;
        }

        public String Value
        {
            get { return value; }
        }

        /// <summary>
        /// Finds the member's field by name and returns the first attribute's text, or else
        /// ToString; values with no named member make GetField return null.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            var fi = value.GetType().GetField(value.ToString());
            var attributes = (DescriptionEnum[])fi.GetCustomAttributes(typeof(DescriptionEnum), false);
            return attributes.Length > 0 ? attributes[0].Value : value.ToString();
        }
    }
}
