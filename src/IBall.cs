public interface IBall
{
    void Fire();
    void Settle();
    void Disable();
}
