/*
 * A WPF dialog collects a numeric parameter, a country, a city and a comparable group for one
 * project type, posts them to the benchmark calculation endpoint and shows the returned costs. The
 * constructor fills the dropdowns from the caller's lists and hooks country changes to reload
 * cities. Window_Loaded then replaces the parameter label, comparables, countries and cities with
 * server data, and it is the only place that fills ComparableIds. CalculateButton_Click reads that
 * list by dropdown index and builds the breakdown panel, which MoreDetailsButton_Click later
 * reveals.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ICMS3.Helpers;
using System.Net.Http;
using Nice3point.Revit.Extensions;
using System.Windows.Media;

namespace ICMS3.Windows
{
    public partial class BenchmarkInputWindow : Window
    {
        /// <summary>
        /// Server ids that sit at the same indices as the comparables dropdown labels. It stays
        /// null until Window_Loaded succeeds, so a calculation before then throws and the outer
        /// handler reports it.
        /// </summary>
        private List<string> ComparableIds;
        private readonly string _projectType;

        public string ParameterLabel { get; set; }

        public BenchmarkInputWindow(string paramGuess, string projectType, List<string> countries, List<string> cities, List<string> comparables)
        {
            InitializeComponent();

            _projectType = projectType;

            DataContext = this; // enables data binding in XAML for {Binding ...}

            CountryDropdown.ItemsSource = countries;
            CityDropdown.ItemsSource = cities;
            ComparablesDropdown.ItemsSource = comparables;
            CountryDropdown.SelectedIndex = 0;
            CityDropdown.SelectedIndex = 0;
            ComparablesDropdown.SelectedIndex = 0;

            // A guess of exactly "0.00" counts as no guess, and the input is left empty.
            if (!paramGuess.Equals("0.00"))
            {
                ParameterInput.Text = paramGuess;
            }

            // Window_Loaded also replaces the country list and its index, so this handler can run
            // then too and fetch cities alongside Window_Loaded's own request.
            CountryDropdown.SelectionChanged += async (s, e) =>
            {
                try
                {
                    // The selection can be null after ItemsSource is swapped, and GetCitiesAsync
                    // is not called in that case.
                    if (CountryDropdown.SelectedItem != null)
                    {
                        var cities = await HttpClientHelper.GetCitiesAsync(CountryDropdown.SelectedItem.ToString());
                        CityDropdown.ItemsSource = cities;
                        CityDropdown.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("API error: " + ex.Message);
                }
            };
        }

        private async void CalculateButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string param = ParameterInput.Text.Trim();
                string country = CountryDropdown.SelectedItem?.ToString();
                string city = CityDropdown.SelectedItem?.ToString();
                // With no comparable selected, SelectedIndex is -1 and this indexer throws. The
                // outer catch turns that into a message box.
                string comparablesId = ComparableIds[ComparablesDropdown.SelectedIndex];

                // The parsed value is only a check. The trimmed text itself is posted, so " 12.5 "
                // is sent as "12.5". TryParse follows the current culture.
                if (!double.TryParse(param, out double parsedValue))
                {
                    MessageBox.Show("Please enter a valid numeric value for the parameter.");
                    return;
                }

                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("project_type", _projectType),
                    new KeyValuePair<string, string>("parameter_value", param),
                    new KeyValuePair<string, string>("country", country),
                    new KeyValuePair<string, string>("city", city),
                    new KeyValuePair<string, string>("comparables_id", comparablesId)
                });

                // The outer try covers request failures here, and the inner try covers malformed
                // or incomplete responses.
                var result = await HttpClientHelper.PostAsync("benchmark/calculate", content);

                try
                {
                    // Members read from this dynamic object resolve at runtime. A missing field
                    // such as construction makes the double conversion throw, which the inner
                    // catch reports.
                    dynamic data = JsonConvert.DeserializeObject(result);

                    string currency = data.currency;
                    double cost = data.construction;
                    // N0 rounds to whole units with group separators, so 1234567.8 shows as
                    // "1,234,568". The pound sign is fixed, and the server's currency code follows
                    // the number.
                    ResultDisplay.Text = $"Est. construction cost: £{cost:N0} {currency}";

                    MoreDetailsButton.Visibility = Visibility.Visible;
                    // Clearing first makes each calculation replace the previous breakdown instead
                    // of appending to it.
                    CostBreakdownPanel.Children.Clear();

                    // Add labels 
                    CostBreakdownPanel.Children.Add(new TextBox
                    {
                        Text = "Location Info",
                        IsReadOnly = true,
                        BorderThickness = new Thickness(0),
                        Background = System.Windows.Media.Brushes.Transparent,
                        Padding = new Thickness(0),
                        FontWeight = FontWeights.Bold,
                        Margin = new Thickness(0, 10, 0, 0)
                    });

                    // Each entry is read as an array of percent, label and amount, in that order.
                    // It is shown as amount, bracketed percent, then label, so [5, "Labour", 2000]
                    // becomes "2000 [5%]:  Labour".
                    foreach (var item in data.location_info)
                    {
                        string percent = item[0]?.ToString();
                        string amount = item[2]?.ToString();
                        string label = item[1]?.ToString();

                        CostBreakdownPanel.Children.Add(new TextBox
                        {
                            Text = $"{amount} [{percent}%]:  {label}",
                            IsReadOnly = true,
                            BorderThickness = new Thickness(0),
                            Background = System.Windows.Media.Brushes.Transparent,
                            TextWrapping = TextWrapping.Wrap,
                            Padding = new Thickness(0),
                            Margin = new Thickness(10, 2, 0, 2)
                        });
                    }

                    // INFLATION SECTION
                    CostBreakdownPanel.Children.Add(new TextBox
                    {
                        Text = "Inflation Info",
                        FontWeight = FontWeights.Bold,
                        Margin = new Thickness(0, 10, 0, 2),
                        IsReadOnly = true,
                        BorderThickness = new Thickness(0),
                        Background = System.Windows.Media.Brushes.Transparent,
                        Padding = new Thickness(0)
                    });

                    // Inflation entries use the same three-element layout and the same line format
                    // as the location entries.
                    foreach (var item in data.inflation_info)
                    {
                        string percent = item[0]?.ToString();
                        string amount = item[2]?.ToString();
                        string label = item[1]?.ToString();

                        CostBreakdownPanel.Children.Add(new TextBox
                        {
                            Text = $"{amount} [{percent}%]:  {label}",
                            IsReadOnly = true,
                            BorderThickness = new Thickness(0),
                            Background = System.Windows.Media.Brushes.Transparent,
                            Padding = new Thickness(0),
                            TextWrapping = TextWrapping.Wrap,
                            Margin = new Thickness(10, 2, 0, 2)
                        });
                    }

                    CostBreakdownPanel.Children.Add(new Separator
                    {
                        Margin = new Thickness(0, 10, 0, 10)
                    });

                    // The construction figure appears again here next to the other lifecycle
                    // costs. Each one is cast to double, so a null field throws into the inner
                    // catch.
                    var costBreakdown = new Dictionary<string, double>
                    {
                        { "Acquisition Costs",        (double)data.acquisition },
                        { "Construction Costs",       (double)data.construction },
                        { "Renewal Costs",            (double)data.renewal },
                        { "Operation Costs",          (double)data.operation },
                        { "Maintenance Costs",        (double)data.maintenance },
                        { "End of Life Costs",        (double)data.eol }
                    };

                    CostBreakdownPanel.Children.Add(new TextBox
                    {
                        Text = "Cost Estimate Information",
                        FontWeight = FontWeights.Bold,
                        Margin = new Thickness(0, 0, 0, 2),
                        IsReadOnly = true,
                        BorderThickness = new Thickness(0),
                        Background = System.Windows.Media.Brushes.Transparent,
                        Padding = new Thickness(0)
                    });

                    foreach (var kvp in costBreakdown)
                    {
                        // Each cost uses the same N0 rounding as the headline but shows only the
                        // currency code, without the pound sign.
                        CostBreakdownPanel.Children.Add(new TextBox
                        {
                            Text = $"{kvp.Key}: {kvp.Value:N0} {currency}",
                            IsReadOnly = true,
                            BorderThickness = new Thickness(0),
                            Background = System.Windows.Media.Brushes.Transparent,
                            Padding = new Thickness(0),
                            Margin = new Thickness(0, 2, 0, 2)
                        });
                    }
                }
                catch (Exception ex)
                {
                    // Only the first 300 characters of the raw response go into the message, with
                    // "..." added, so a long error page does not swamp the box.
                    var debugSnippet = result?.Length > 300 ? result.Substring(0, 300) + "..." : result;
                    MessageBox.Show("Failed to parse server response:\n" + debugSnippet + "\n\nError: " + ex.Message);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to calculate estimate: " + ex.Message);
            }
        }

        /// <summary>
        /// The reveal happens once. The clickable text becomes a plain bold heading and
        /// unsubscribes this handler, so later clicks do nothing.
        /// </summary>
        private void MoreDetailsButton_Click(object sender, RoutedEventArgs e)
        {
            DetailsPanel.Visibility = Visibility.Visible;
            MoreDetailsButton.Text = "Cost Estimate Breakdown";
            MoreDetailsButton.FontSize = 16;
            MoreDetailsButton.FontWeight = FontWeights.Bold;
            MoreDetailsButton.Foreground = new SolidColorBrush(Colors.Black);
            MoreDetailsButton.Cursor = System.Windows.Input.Cursors.Arrow;
            MoreDetailsButton.MouseLeftButtonUp -= MoreDetailsButton_Click;
            // The window grows by the panel's full MaxHeight, whether or not the content fills it.
            Height += DetailsPanel.MaxHeight;
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The project type is added to the query string unescaped.
                var benchmarkData = await HttpClientHelper.GetAsync("benchmark/parameter?type=" + _projectType);
                dynamic parsed = JsonConvert.DeserializeObject(benchmarkData);
                // Fetching the label here lets ParameterLabelBlock name the unit the user must
                // enter.
                ParameterLabel = parsed.parameter_name;

                ParameterLabelBlock.Text = _projectType + " " + ParameterLabel;

                // COMPARABLES
                var comparables = await HttpClientHelper.GetComparableGroupsAsync(_projectType);
                // Labels and ids come from one pass over the same pairs in the same order, so a
                // dropdown index maps straight into ComparableIds.
                var comparablesLabels = comparables.Select(c => c.Value).ToList();
                var comparablesId = comparables.Select(c => c.Key).ToList();
                ComparablesDropdown.ItemsSource = comparablesLabels;
                ComparableIds = comparablesId;
                ComparablesDropdown.SelectedIndex = 0;

                // COUNTRIES
                var countries = await HttpClientHelper.GetCountriesAsync();
                CountryDropdown.ItemsSource = countries;
                CountryDropdown.SelectedIndex = 0;

                // Cities are loaded explicitly for the first country. FirstOrDefault passes null
                // when the country list is empty.
                var cities = await HttpClientHelper.GetCitiesAsync(countries.FirstOrDefault());
                CityDropdown.ItemsSource = cities;
                CityDropdown.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show("API error: " + ex.Message);
                // Any failure during loading closes the window, because the dropdowns and
                // ComparableIds may no longer agree.
                Close();
            }
        }
    }
}
