using UnityEngine;

public interface IPropEntity
{
    void OnCollision(Collision2D col);
    void Destroy();
}
