/*
 * Checks three pieces of app logic that need no server: URL joining in UriHelper.CombineUri, the
 * shift times that Settings reads back for notifications, and the geofence test in
 * FingerDetailPage.IsPointInPolygon. The settings test points CrossSettings at its own temporary
 * file before writing, so saved values cannot leak between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BradaLio;
using BradaLio.Helpers;
using Plugin.Settings;
using Xamarin.Essentials;
using Xamarin.Forms.Maps;
using Xunit;

public class RulesTests
{
    [Fact]
    public void CombineUri_joins_parts_with_one_slash()
    {
        // Slashes and backslashes where parts meet collapse to one slash, while the query string
        // is kept as given.
        Assert.Equal("http://h/api/v1/x?a=1", UriHelper.CombineUri("http://h/", "/api/v1\\", "x?a=1"));
        // A null part still adds a separator, leaving a trailing slash.
        Assert.Equal("a/", UriHelper.CombineUri("a", null));
        Assert.Equal("", UriHelper.CombineUri());
    }

    [Fact]
    public void Notif_jam_parses_the_saved_shift_time_and_falls_back_to_eight()
    {
        CrossSettings.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        // jam_in has no seconds and parses to that exact time, but jam_out carries seconds, and
        // the test expects that form to fall back to 08:00 today.
        Settings.jam_in = "20261218 07:30";
        Settings.jam_out = "20261218 16:00:00";

        Assert.Equal(new DateTime(2026, 12, 18, 7, 30, 0), Settings.notif_jam_in());
        Assert.Equal(DateTime.Today.AddHours(8), Settings.notif_jam_out());
    }

    [Fact]
    public void IsPointInPolygon_holds_the_geofence_inside_and_not_outside()
    {
        // Nine vertices in latitude and longitude; its first latitude and last longitude match the
        // area that ServerTests reads from the seeded login.
        var geofence = new List<Position>
        {
            new Position(3.9228643801610645, 108.33724981921098), new Position(3.922616860820685, 108.33746070471852),
            new Position(3.9227406205000284, 108.33758813820707), new Position(3.9228486289325004, 108.33751032483796),
            new Position(3.922888007003358, 108.33753739035764), new Position(3.9229746387527196, 108.33746634336846),
            new Position(3.9229330105106444, 108.33742348962896), new Position(3.922987014716187, 108.3373772526995),
            new Position(3.9228925073541907, 108.33723290326115)
        };

        Assert.True(FingerDetailPage.IsPointInPolygon(geofence, new Location(3.92281561232116, 108.33741416371294)));
        // Latitude 3.9230 and longitude 108.3380 both lie past the largest vertex values,
        // north-east of the fence.
        Assert.False(FingerDetailPage.IsPointInPolygon(geofence, new Location(3.9230, 108.3380)));
        // Longitude 108.3372 is below the smallest vertex longitude, 108.33723, so the point lies
        // west of the fence.
        Assert.False(FingerDetailPage.IsPointInPolygon(geofence, new Location(3.9228, 108.3372)));
    }
}
