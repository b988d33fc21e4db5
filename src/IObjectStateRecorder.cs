/// <summary>
/// An object's recorder, driven by GameStateRecorder with the recording clock's time.
/// </summary>
public interface IObjectStateRecorder
{
    void InitObject(float bufferLengthSeconds);
    void StartRewind(float time);
    void StopRewind(float time);
    void RecordFrame(float time);
    void SetFrame(float time);
    void Reset();
}
