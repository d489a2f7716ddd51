// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject). The activity object
// hands each call to AndroidActivity, the stand-in for the game's Java activity.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) => AndroidActivity.Call(methodName, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)(object)new AndroidJavaObject();
    }
}
