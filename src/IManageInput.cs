namespace Interface
{
    public interface IManageInput
    {
        void CheckInput();
        void InputDetected();
    }
}
