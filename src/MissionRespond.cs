/// <summary>
/// Holds a reply's code, message and an array of missions, each with its text, reward, type,
/// requirement, progress and claimed flag.
/// </summary>
public class MissionRespond
{
    public int code;
    public string message;
    public Mission[] data;

    public class Mission
    {
        public string name;
        public string description;
        public int reward;
        public int type;
        public int requirement;
        public int process;
        public bool isClaimed;
    }
}
