using UnityEngine;


/// <summary>
/// Maps a MapType to its ground segment builder; any type not listed falls back to the HEART
/// builder.
/// </summary>
public static class BuildSegmentFactory {
	public static BuildGroundSegment CreateBuildSegment(MapType type, string name) {

		switch (type) {
			case MapType.HEART:
				return new BuildSegmentHeart(name);
			case MapType.WARRIOR:
				return new BuildSegmentWarrior(name);
			case MapType.VISION:
				return new BuildSegmentVision(name);
		}

		return new BuildSegmentHeart(name);
	}
}

public class BuildSegmentHeart : BuildGroundSegment {
    public BuildSegmentHeart(string name) : base(name)
    {
        m_mapType = MapType.HEART;
    }
}
