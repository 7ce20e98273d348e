/*
 * Builds a PDF from a portfolio item, profile, image bytes, date range and labels, returning a
 * string; ShowPDF opens a file path.
 */
using System;
using BrireDor.Models;

namespace BrireDor.Services.DependencyServices
{
    public interface IPdfHandler
    {
        string CreatePDF(PortfolioItem portfolioItem, Profile profile, byte[] profileImage, DateTime fromDate, DateTime toDate, params string[] labels);
        void ShowPDF(string filePath, string chooserTitle);
    }
}
