using EndlessRace.Common;
using UnityEngine;

/// <summary>
/// Opens a lottery box from the garage settings, spending one box to grant a random reward. A lazy
/// singleton gives access to it. Listeners are told of each granted reward through
/// OnRewardReceived.
/// </summary>
public class LotteryModel : MonoBehaviour {
    private ViewModelCommon viewModelInstance;

    public delegate void OnRewardReceivedDelegate(LotteryRewardType reward);
    public event OnRewardReceivedDelegate OnRewardReceived;

    #region Singltone
    private static LotteryModel _instance;
    #endregion
    public static LotteryModel Instance {
        get {
            if(null == _instance) {
                _instance = FindObjectOfType(typeof(LotteryModel)) as LotteryModel;

                if(null == _instance) {
                    GameObject go = new GameObject("_LotteryModel");
                    _instance = go.AddComponent<LotteryModel>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Looks up the view model lazily and caches the first non-null result.
    /// </summary>
    public ViewModelCommon ViewModel {
        get {
            if(viewModelInstance == null) {
                viewModelInstance = FindObjectOfType(typeof(ViewModelCommon)) as ViewModelCommon;
            }
            return viewModelInstance;
        }
    }

    // Use this for initialization
    void Start() {

    }

    public LotteryRewardType OpenBox() {
        // The cast gives null outside the garage, where the common view model is not a
        // ViewModelGarage.
        ViewModelGarage viewModel = ViewModel as ViewModelGarage;
        LotteryRewardType lotteryReward = LotteryRewardType.Magnet;
        // уменьшение количества бочочек
        if (viewModel == null || viewModel.RootGarage == null
            || viewModel.RootGarage.ModelSettings == null || viewModel.RootGarage.ModelSettings.LotteryCount <= 0) {
            // With no garage settings or no boxes left, nothing is spent or granted and Magnet is
            // returned without raising the event.
            return lotteryReward;
        }
            
        viewModel.RootGarage.ModelSettings.LotteryCount--;

        // The draw is sorted into bands from the top down. Above 0.6 gives Recovery (about 40%),
        // 0.26 to 0.6 gives Magnet, 0.01 up to 0.26 gives 90000 money, and above 0.0001 but below
        // 0.01 gives 200000. At or below 0.0001 the reward is 2000000. For example, a draw of 0.3
        // grants one magnet.
        float chance = Random.Range(0, 1.0f);       
        if(chance > 0.6f) {
            lotteryReward = LotteryRewardType.Recovery;
            viewModel.RootGarage.ModelSettings.RecoveryCount++;
        } else if(chance <= 0.6f && chance >= 0.26f) {
            lotteryReward = LotteryRewardType.Magnet;
            viewModel.RootGarage.ModelSettings.MagnetCount += 1;
        }else if(chance < 0.26f && chance >= 0.01f) {
            lotteryReward = LotteryRewardType.Money90000;
            viewModel.RootGarage.ModelSettings.Money += 90000;
        } else if(chance < 0.01f && chance > 0.0001f) {
            lotteryReward = LotteryRewardType.Money200000;
            viewModel.RootGarage.ModelSettings.Money += 200000;
        } else if(chance <= 0.0001f) {
            lotteryReward = LotteryRewardType.Money2000000;
            viewModel.RootGarage.ModelSettings.Money += 2000000;
        } else {
            lotteryReward = LotteryRewardType.Magnet;
            viewModel.RootGarage.ModelSettings.MagnetCount += 1;
        }

        // Raised only after a box has actually been spent and a reward granted.
        if(OnRewardReceived != null) {
            OnRewardReceived(lotteryReward);
        }

        return lotteryReward;
    }
}
