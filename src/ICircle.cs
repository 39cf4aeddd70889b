public interface ICircle
{
    void OnCollide();
    void CountDown();
    void CheckCount();
    void Init();
    void Activate();
}
