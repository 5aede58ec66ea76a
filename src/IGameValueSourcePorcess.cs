using UnityEngine;
using System;

//The interface is for those component 
//that are needed to refresh the game values
public interface IGameValueSourcePorcess
{
    //Open the game value listengenr
    void ComponentEnable(Action<System.Object> gameValueChangeCallBack);

    //Close the game value listener
    void ComponentDisable(Action<System.Object> gameValueChangeCallBack);

    //Refresh the game value data.
    void GameValueRefresh(GameValuePurposeDataHolder gvDataHolder);
}
