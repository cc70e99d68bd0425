/*
 * Attaches a list of string key/value pairs to a member, which GetCustomValue in EnumExtension
 * reads back by key.
 */
using System;
using System.Collections.Generic;

namespace SysaTro.Module.Wms.Infrastructure
{
    public class CustomAttriAttribute:Attribute
    {
        public IEnumerable<CusKeyValue> Values { get; set; }
    }
    public class CusKeyValue
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
