/*
 * Forwards close, back and search actions from the panel, and turns keyboard input into a
 * ten-digit search code on the bound friend-list view model.
 */
using UnityEngine;
using System;
using President.Binders;
using President.ViewModels;
using President.Views;
using System.Text.RegularExpressions;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelInputInviteCode : BasicPanel
{
    /// <summary>
    /// Starts as an empty delegate, so OnSearch can invoke it even when no handler is subscribed.
    /// </summary>
    System.Action _OnSearchFriend = () => {};
    public event System.Action OnSearchFriend
    { 
        add{ _OnSearchFriend += value; }
        remove{ _OnSearchFriend -= value; }
    }
    
    void OnClose()
    {
        this.RequestClose();
    }
    
    void OnBack()
    {
        this.RequestBack();
    }
    
    void OnSearch()
    {
        _OnSearchFriend();
    }
    
    void OnKeyboard(Button b)
    {
        var keyboard = b.gameObject.GetComponent<Keyboard>();
        // Only a SUCCESS result changes searchText; any other result leaves it untouched.
        keyboard.Open((result, text) =>
        {
            if(result == Keyboard.RESULT.SUCCESS)
            {
                var binder = this.GetComponent<BindingContext>();
                var viewModel = binder.viewModel as FriendListViewModel;
                if(viewModel != null)
                {
                    // Non-digits are stripped, then the digits are right-padded with zeros and cut
                    // to ten, so "12-34" becomes "1234000000".
                    Regex rgx = new Regex("[^0-9]");
                    viewModel.searchText = rgx.Replace(text, string.Empty);
                    
                    while(viewModel.searchText.Length < 10)
                        viewModel.searchText += "0";
                    viewModel.searchText = viewModel.searchText.Substring(0,10);

                    // Called only after searchText reaches its final value.
                    viewModel.SetDirty();
                }
            }
        });
    }
}
