/*
 * Keeps one lasting instance whose Canvas can be switched on or off from any code through the
 * static Instance.
 */
using UnityEngine;

public class CanvasCover : MonoBehaviour
{
    static CanvasCover sInstance;
    public static CanvasCover Instance => sInstance;

    void Awake()
    {
        // The first instance to wake becomes the shared one, and any later copy loses its whole
        // GameObject.
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this);                            // 인스턴스는 파괴하지않고 유지
        }
        else
        {
            Destroy(this.gameObject);                           // 중복으로 생성되는 인스턴스는 파괴
        }
    }

    /// <summary>
    /// Each call looks up the Canvas again.
    /// </summary>
    public void EnableCanvas() { GetComponent<Canvas>().enabled = true; }
    public void DisableCanvas() { GetComponent<Canvas>().enabled = false; }
}
