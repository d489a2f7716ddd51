// Stand-in for the promotion list MaxSpreadData posts to
// (https://res.sample-cdn.example/jsons/spread_list.json): answers the list in PromotionList.json.
public class PromotionList : StandInServer
{
    protected override byte[] Answer(string path, string body)
    {
        if (path != "/jsons/spread_list.json") return null;
        Print("[promotion list] spread_list.json");
        return Text(StandIns.Empty ? "[]" : Data("PromotionList.json"));
    }
}
