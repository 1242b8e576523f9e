package report;

public class Report {
    sample.Shape shape;
}
