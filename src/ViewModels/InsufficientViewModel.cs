/*
 * Turns a payment result into two flags telling whether coin or gold was short; any other result
 * leaves both false.
 */
using UnityEngine;
using President.Models;

namespace President.ViewModels
{
    public class InsufficientViewModel : ViewModel
    {
        public event Command OnForward = () => { };
        public event Command OnBack = () => { };

        public bool coin { get; private set; }
        public bool gold { get; private set; }

        public InsufficientViewModel(PayableResult result)
        {
            coin = result == PayableResult.InsufficientCoin;
            gold = result == PayableResult.InsufficientGold;
        }
    }
}
