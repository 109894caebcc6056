/*
 * Parses command-line arguments such as "-name=value", "-name:value" or "-flag" into pairs that
 * are looked up by name without regard to case. Load also appends each raw argument to a
 * pipe-joined string, which GetNext consumes in order. Repeated Load calls keep adding to both.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DataExtensionToolbox
{
    public class Params
    {
        private readonly List<Param> _params = new List<Param>();
        /// <summary>
        /// An argument that contains '|' comes back from GetNext as several pieces.
        /// </summary>
        private string _rest = string.Empty;

        public Params()
        {
        }

        /// <summary>
        /// Each is written as "-name=value", as Load reads it back.
        /// </summary>
        public override string ToString()
        {
            var parameters = new StringBuilder();
            foreach (var param in _params)
            {
                parameters.Append("-");
                parameters.Append(param.Name);
                parameters.Append("=");
                parameters.Append(param.Value);
                parameters.Append(" ");
            }

            return parameters.ToString();
        }

        public Params(IEnumerable<string> vParams)
        {
            if (vParams != null)
                Load(vParams);
        }

        /// <summary>
        /// Returns the first '=', or the first ':' when '=' is absent or leading, and -1 otherwise;
        /// for "-a:b=c" it returns 4, so the name is "a:b".
        /// </summary>
        public int GetSplitIndex(string astr)
        {
            var equalSplit = -1;
            if (astr != null)
            {
                equalSplit = astr.IndexOf("=", StringComparison.Ordinal);
                if (equalSplit <= 0)
                    equalSplit = astr.IndexOf(":", StringComparison.Ordinal);
            }

            return equalSplit;
        }

        public void Load(IEnumerable<string> vParams)
        {
            foreach (var s in vParams)
            {
                // Each argument, ended by '|', is kept for GetNext.
                _rest += s + "|";
                var equalSplit = GetSplitIndex(s);
                if (equalSplit > 0)
                {
                    // The first character, normally '-', is dropped: "-out=x.txt" gives name "out"
                    // and value "x.txt".
                    var key = s.Substring(1, equalSplit - 1);
                    var value = s.Substring(equalSplit + 1, s.Length - equalSplit - 1);
                    _params.Add(new Param(key, value));
                }
                else
                {
                    // Without a separator the argument becomes a flag with an empty value; an
                    // empty string throws, because Substring(1, -1) is out of range.
                    var key = s.Substring(1, s.Length - 1);
                    _params.Add(new Param(key, ""));
                }
            }
        }

        public bool Handled { get; set; }

        public string Value(string aParam)
        {
            foreach (var param in _params)
            {
                // The first match wins when a name repeats; absent names and flags both yield "".
                if (param.Name.ToUpper().Equals(aParam.ToUpper()))
                {
                    return param.Value;
                }
            }

            return "";
        }

        public string GetNext()
        {
            // Gives the next argument given to Load. With none left, Substring(0, -1) throws.
            var pipeIndex = _rest.IndexOf("|", StringComparison.Ordinal);
            var selection = _rest.Substring(0, pipeIndex);
            // Drops the returned argument and its '|', so the next call starts at the following
            // argument.
            _rest = _rest.Substring(pipeIndex + 1, _rest.Length - pipeIndex - 1);

            return selection;
        }

        private class Param
        {
            public Param(string aName, string aValue)
            {
                Name = aName;
                Value = aValue;
            }

            public string Name { get; }
            public string Value { get; }
        };

        /// <summary>
        /// Lets callers tell an absent name apart from a flag, since Value returns "" for both.
        /// </summary>
        public bool ValueExists(string aParam)
        {
            foreach (var param in _params)
            {
                if (param.Name.ToUpper().Equals(aParam.ToUpper()))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
