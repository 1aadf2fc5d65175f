/*
 * Builds a time-of-day greeting from translated resources and appends the bound first name. The
 * constructor runs the callback once by hand, because the default empty name raises no change
 * notification.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public partial class GreetingLabel : ContentView
{
    public static readonly BindableProperty UserFirstNameProperty =
        BindableProperty.Create(
            nameof(UserFirstName), typeof(string), typeof(View), "",BindingMode.TwoWay,null,
            GreetingChanged);
    
    public GreetingLabel()
    {
        InitializeComponent();
        GreetingChanged(this, null, UserFirstName);
    }
    
    public string UserFirstName
    {
        get => (string)GetValue(UserFirstNameProperty); 
        set => SetValue(UserFirstNameProperty, value); 
    }
    
    private static void GreetingChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is GreetingLabel label)
        {
            // Resolves the translator from the app-wide service provider on every update.
            var translator = MauiProgram.ServiceProvider.GetService<banditoth.MAUI.Multilanguage.Interfaces.ITranslator>();

            int currentHour = DateTime.Now.Hour;
            string? greeting;
            // Hours 0–2 and 18–23 give evening, 3–11 give morning, and 12–17 give afternoon. For
            // example, 14:00 yields the afternoon greeting.
            if (currentHour is >= 0 and < 3)
                greeting = translator.GetTranslation("Greeting_Evening");
            else if (currentHour is >= 3 and < 12) 
                greeting = translator.GetTranslation("Greeting_Morning");
            else if (currentHour >= 18)
                greeting = translator.GetTranslation("Greeting_Evening");
            else
                greeting = translator.GetTranslation("Greeting_Afternoon");

            // A non-empty name is appended after a comma and a space. For an empty or null name,
            // any comma already in the translated text is removed instead.
            if(newValue is string userNameString && userNameString != string.Empty)
                greeting += ", " + userNameString;
            else
                greeting = greeting.Replace(",", "");
                
            label.GreetingText.Text = greeting;
        }
    }
}
