// Example host: plays the installer suite's part for the managed actions. It takes the suite's
// properties as NAME=VALUE arguments, calls the actions in the suite's order and prints their codes.
using System;
using System.Collections.Generic;

namespace ManagedCustomActions.Example
{
    public class ConsoleSuiteExtension : ISuiteExtension
    {
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

        public ConsoleSuiteExtension(IEnumerable<string> arguments)
        {
            foreach (string argument in arguments)
            {
                string[] pair = argument.Split(new[] { '=' }, 2);
                _properties[pair[0]] = pair[1];
            }
        }

        // Like the suite, names that were never set read as empty strings.
        public string get_Property(string bstrName) => _properties.TryGetValue(bstrName, out string value) ? value : string.Empty;

        public void set_Property(string bstrName, string bstrValue)
        {
            _properties[bstrName] = bstrValue;
            Console.WriteLine($"[suite] property set: {bstrName}={bstrValue}");
        }

        public void LogInfo(string bstr) => Console.WriteLine("[suite] " + bstr);

        public string get_Attribute(string bstrName) => string.Empty;

        public string FormatProperty(string bstrValue) => bstrValue;

        public string ResolveString(string bstrStringId) => bstrStringId;
    }

    internal class SuiteHost
    {
        private static int Main(string[] args)
        {
            var suiteExtension = new ConsoleSuiteExtension(args);
            var customActions = new CustomActions();

            int result = customActions.OnBegin(suiteExtension);
            Console.WriteLine("OnBegin returned " + result);
            if (result != 0)
            {
                return result;
            }

            result = customActions.OnDriverFlowPostPackageValidation(suiteExtension);
            Console.WriteLine("OnDriverFlowPostPackageValidation returned " + result);
            return result;
        }
    }
}
