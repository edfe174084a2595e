/*
 * Showing the package view only creates an empty GameObject named PackageView.
 */
using UnityEngine;

public class PackageManager : Singleton<PackageManager>
{
    public void ShowPackageView()
    {
        new GameObject("PackageView");
    }
}
