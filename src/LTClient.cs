namespace LTClient
{
    static class MjFace
    {
    }
}
