/*
 * Declares two attributes that can only be placed on classes. Each carries one settable string
 * Name, given through its constructor. Nothing in this file reads them.
 */
using System;
using Telriria;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.RuleEngine;
using Java.IO;
using Newtonsoft.Json.Linq;

namespace Telriria.LogTracker
{
    [AttributeUsage(AttributeTargets.Class)]
    public class JsonArrayKeyAttribute : Attribute
    {
        public string Name { get; set; }

        public JsonArrayKeyAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class UploadEndPointAttribute : Attribute
    {
        public string Name { get; set; }

        public UploadEndPointAttribute(string name)
        {
            Name = name;
        }
    }
}
