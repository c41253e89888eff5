/// <summary>
/// Name table. Indices 0 to 17 (player0 + noplayers) are the camps' names, written by BotPlayer
/// at run time; the rest name the milestones, and addnames takes bosiz*bosiz/150 distinct ones
/// (27 on a 64 board), so there are well over that many.
/// </summary>
public class Names {
	public static string[] names = {
		"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
		"Oakhurst", "Millbrook", "Thornfield", "Eldermoor", "Brackenridge", "Wolfden", "Stonebridge", "Ravenscar",
		"Hollowmere", "Briarwick", "Coldharbour", "Fenwick", "Larkspur Hill", "Dunmore", "Ashcombe", "Gallows Hill",
		"Kingsford", "Mossgate", "Pikeholm", "Saltmarsh", "Blackwater", "Whitecliff", "Foxley", "Hartwood",
		"Marrowdale", "Northwatch", "Owlcross", "Pennington", "Quarrydown", "Rushford", "Sheepwash", "Tanglewood",
		"Umberfell", "Vintner's Vale", "Wyvern's Rest", "Yarrowby", "Amberley", "Bellhaven", "Crowsnest", "Deepdell",
		"Elmstead", "Frostholm", "Goldcrest", "Heron's Ford", "Ivywell", "Juniper Cross", "Kestrel Point", "Lindenhall",
		"Mistral Fen", "Nettlebed", "Orchard End", "Pilgrim's Well", "Quenby", "Rookwood", "Silverbrook", "Thistledown"
	};
}
