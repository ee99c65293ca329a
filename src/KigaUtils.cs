using UnityEngine;
using System.Collections.Generic;

public static class KigaUtils {

    /// <summary>
    /// A new list of the same entries.
    /// </summary>
    public static List<T> listDuplicate<T>(List<T> list) {
        return new List<T>(list);
    }

    public static void deactivate(GameObject gameObject) {
        gameObject.SetActive(false);
    }
}
