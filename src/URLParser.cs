/*
 * Splits a URL's query part into key/value pairs, one character at a time. Key text gathered
 * before the first '?' or '&' is dropped; each later separator stores the pair built so far, and
 * the trailing pair is stored at the end. A repeated key keeps its last value, and a key without
 * '=' maps to an empty string; "page?a=1&b=2" yields a=1 and b=2.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class URLParser
{
    Dictionary<string, string> mVal = new Dictionary<string, string>();
    public URLParser(string URL){

        String key = String.Empty;
        String val = String.Empty;
        bool equal_mode = true;
        bool key_mode = true;

        foreach (char c in URL)
        {
            if (c == '&' || c == '?')
            {
                if (equal_mode)
                {
                    key = String.Empty;
                    equal_mode = false;
                }
                else
                {
                    key_mode = true;
                    Debug.Log("Add: " + key + " /" + val);
                    mVal[key] = val;
                    key = String.Empty;
                    val = String.Empty;
                }
            }
            else if (c == '=')
            {
                key_mode = false;
            }
            else if (key_mode)
            {
                key += c;
            }
            else
            {
                val += c;
            }
        }

        if (!equal_mode && key != String.Empty)
            mVal[key] = val;
    }

    public bool TryGetValue(string key, out string val){
        return mVal.TryGetValue(key, out val);
    }
};
