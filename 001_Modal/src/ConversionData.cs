/*
 * Serializable holder for one URL, kept in a private field that Unity serializes.
 */
using UnityEngine;
using System;

[Serializable]
public class ConversionData
{
    [SerializeField]
    private string url;

    public ConversionData(string url)
    {
        this.url = url;
    }

    public string Url
    {
        get { return url; }
        set { url = value; }
    }
}
