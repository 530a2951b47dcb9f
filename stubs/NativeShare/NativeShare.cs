// Stand-in for the device's system share sheet (a native share plugin): there is no device, so sharing a file only
// logs it as shared.
using UnityEngine;

public static class NativeShare
{
    public static void ShareFile(string filePath)
    {
        Debug.Log("NativeShare: shared " + filePath);
    }
}
