-- The texts a product is found by: its name and its keywords.
CREATE VIEW VSearch AS
SELECT Id AS ProductId, Name AS SearchText FROM ProductModel
UNION
SELECT PK.ProductId, K.Name FROM ProductKeywordModel PK INNER JOIN KeywordModel K ON K.Id = PK.KeywordId
