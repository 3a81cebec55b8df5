/*
 * Type with an empty constructor and no data.
 */
using UnityEngine;
using LitJson;

public class DYLocalVideoDetailData
{
	public DYLocalVideoDetailData()
    {
    }

}
