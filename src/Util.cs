/*
 * Enables every renderer in the given array; an empty array does nothing.
 */
using UnityEngine;

public static class Util
{
	public static void EnableSpriteComponents(Renderer[] param)
    {
        for (var i = 0; i < param.Length; i++)
        {
            param[i].enabled = true;
        }
    }
}
