/*
 * Parses a flat list of command-line tokens into key/value pairs, with an optional filter of known
 * keys. SetKnownKeys sets or extends the filter and ParseArgumentsList fills the dictionary from
 * the tokens. The getters then read that dictionary, and Reset clears both the filter and the
 * parsed arguments. A key takes the next token as its value unless that token starts with "-", in
 * which case the key's value is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace ObraLia
{
    class CommandArgumentsList
    {
        /// <summary>
        /// Parsed arguments keyed by token; a key given without a value maps to null.
        /// </summary>
        private Dictionary<string, string> args;
        /// <summary>
        /// While null, every token is taken as a key; otherwise only listed tokens are kept.
        /// </summary>
        private string[] knownKeys;
        public CommandArgumentsList()
        {
            args = new Dictionary<string, string>();
            args.Clear();
            knownKeys = null;
        }

        /// <summary>
        /// Without append the old filter is dropped first, so passing null or an empty array with
        /// append false removes filtering altogether. With append true the new keys are placed
        /// ahead of the existing ones.
        /// </summary>
        public void SetKnownKeys(string[] knownKeys, bool append = false)
        {
            if(append == false)
                ResetKnownKeys();

            if (knownKeys == null || knownKeys.Length == 0)
                return;
            List<string> p = new List<string>();
            p.AddRange(knownKeys);
            if (this.knownKeys != null)
                p.AddRange(this.knownKeys);
            this.knownKeys = p.ToArray();
        }

        private bool StringArrayContainsString(string[] array, string element)
        {
            for (int i = 0; i < array.Length; i++)
                if (array[i] == element)
                    return true;
            return false;

        }

        public bool ParseArgumentsList(List<string> argumentsList, bool append = false)
        {
            if (append == false)
                args.Clear();

            try
            {
                int i = 0;
                while (i < argumentsList.Count)
                {
                  
                    // An unknown token is skipped together with the token after it, unless that
                    // one starts with "-", so an unknown key's value is never read as a key.
                    if (knownKeys != null && StringArrayContainsString(knownKeys, argumentsList[i]) == false)
                    {
                        i++;

                        if (i < argumentsList.Count && !argumentsList[i].StartsWith("-"))
                        {
                            i++;
                        }

                        continue;
                    }

                    // Example: ["-in", "a.txt", "-v"] gives {"-in": "a.txt", "-v": null}, with i
                    // advancing by 2 and then by 1.
                    string v = (i + 1) >= argumentsList.Count || argumentsList[i + 1].StartsWith("-") ? null : argumentsList[i + 1];

                    // A repeated key makes Add throw, so the catch below clears every argument and
                    // the call returns false.
                    args.Add(argumentsList[i], v);
                    i += 1 + (((i + 1) < argumentsList.Count) && !argumentsList[i + 1].StartsWith("-") ? 1 : 0);

                }
            }
            catch (Exception ex)
            {
               ClearArguments();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null both for a missing key and for a key given without a value; HasArgument
        /// tells the two apart.
        /// </summary>
        public string GetArgument(string key)
        {
            string value = null;

            if (args.ContainsKey(key) == false)
                return value;

            args.TryGetValue(key, out value);
            return value;
        }
        public int GetKeysLength()
        {
            // Clamps the count so the cast to int cannot overflow.
            return args.Keys.LongCount() < int.MaxValue ? (int)args.Keys.LongCount() : int.MaxValue;
        }
        /// <summary>
        /// Returns a copy, so changing the array does not touch the parsed arguments.
        /// </summary>
        public string[] GetKeys()
        {
            List<string> p = new List<string>();
            p.AddRange(args.Keys);
            return p.ToArray();
        }
        public string[] GetValues()
        {
            List<string> p = new List<string>();
            p.AddRange(args.Values);
            return p.ToArray();
        }

        public bool HasArgument(string argument)
        {
            return args.ContainsKey(argument);
        }

        public void ResetKnownKeys()
        {
            knownKeys = null;
        }

        public void ClearArguments()
        {
            args.Clear();
        }

        public void Reset()
        {
            ResetKnownKeys();
            ClearArguments();
        }
    }
}
